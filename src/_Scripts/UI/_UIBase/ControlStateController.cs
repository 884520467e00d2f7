/*
 * Shows and hides a UI object by playing two groups of NGUI tweeners, identified by tweenGroup:
 * bring-in, default 2, and dismiss, default 1. State moves Inactive, BringIn, Active, Dismiss,
 * then Inactive again. BringIn and Dismiss start tweens; Update advances the state once no
 * Once-style tweener is still running and fires the completion callbacks. LateUpdate, while
 * Inactive, deactivates the object, restores zero alpha to 1 and disables this component until the
 * next BringIn, Dismiss or Init. The Immediate variants jump tweens to their end values instead of
 * animating.
 */
using System;
using UnityEngine;

namespace _Scripts.UI._UIBase{

    [AddComponentMenu("Scripts/UI/ControlStateController")]
    public class ControlStateController : MonoBehaviour
    {
        public enum ControlState
        {
            Inactive,
            BringIn,
            Active,
            Dismiss
        }

        private UIAnchor[] anchors;
        public int bringInTweenGroup = 2;
        private Collider[] colliders;
        public int dismissTweenGroup = 1;
        public bool findTweenersInChildren = true;
        /// <summary>
        /// When set, the object's colliders are disabled while dismissing and enabled while
        /// bringing in; otherwise colliders are left alone.
        /// </summary>
        public bool modifyActiveStateOfColliders;
        /// <summary>
        /// When set, this component also activates the GameObject on bring-in and deactivates it
        /// once inactive.
        /// </summary>
        public bool modifyActiveStateOfTweeners = true;
        public Action<ControlStateController> OnBringInComplete;
        public Action<ControlStateController> OnDismissComplete;
        private ControlState state;
        private UITweener[] tweens;


        public ControlState State
        {
            get { return state; }
            set { state = value; }
        }

        /// <summary>
        /// Collects the tweeners on this object and, when findTweenersInChildren is set, those in
        /// children including inactive ones, into one array. BringIn, Dismiss and Init call this
        /// again if the array is still null.
        /// </summary>
        private void Awake()
        {
            UITweener[] ownTweens = GetComponents<UITweener>();
            UITweener[] tweensInChildren = null;
            if (findTweenersInChildren)
            {
                tweensInChildren = GetComponentsInChildren<UITweener>(true);
            }

            tweens = new UITweener[(ownTweens != null ? ownTweens.Length : 0) +
                                   (tweensInChildren != null ? tweensInChildren.Length : 0)];
            int index = 0;

            if (ownTweens != null)
            {
                for (int i = 0; i < ownTweens.Length; i++)
                {
                    tweens[index] = ownTweens[i];
                    index++;
                }
            }

            if (tweensInChildren != null)
            {
                for (int i = 0; i < tweensInChildren.Length; i++)
                {
                    tweens[index] = tweensInChildren[i];
                    index++;
                }
            }

            // While inactive, group tweeners are disabled so they do not play by themselves before
            // BringIn starts them.
            if (tweens != null && state == ControlState.Inactive)
            {
                foreach (UITweener item in tweens)
                {
                    if ((item != null && item.tweenGroup == bringInTweenGroup) || item.tweenGroup == dismissTweenGroup)
                    {
                        item.enabled = false;
                    }
                }
            }

            // Update waits only for Once-style tweeners, so a group tweener of another style would
            // never be waited on; this logs an error naming it.
            foreach (UITweener item in tweens)
            {
                if ((item != null && item.tweenGroup == bringInTweenGroup) || item.tweenGroup == dismissTweenGroup)
                {
                    if (item.style != UITweener.Style.Once)
                    {
                        Debug.LogError(" UI TWEEN Style is not set to ONCE. \n Tweener UnityEngine.Object name =  " +
                            ((item.gameObject).name) + " \n Root Game object name" +
                                       (base.gameObject).name);
                    }
                }
            }
            
            // Colliders are gathered only when they are to be managed, so SetCollidersActive does
            // nothing otherwise.
            if (modifyActiveStateOfColliders)
            {
                colliders = GetComponentsInChildren<Collider>(true);
            }
        }

        /// <summary>
        /// Acts only from Dismiss or Inactive, so calling it during bring-in or while active does
        /// nothing. It re-enables the component that LateUpdate disabled, then restarts the
        /// bring-in tweens from their start.
        /// </summary>
        public void BringIn()
        {
            if (Dismissed())
            {
                enabled = true;
                if (modifyActiveStateOfTweeners)
                {
                    gameObject.SetActive(true);
                }
                if (tweens == null)
                {
                    Awake();
                }
                StartTweenGroup(bringInTweenGroup);
                SetCollidersActive(true);
                state = ControlState.BringIn;
            }
        }

        public void BringInImmediate()
        {
            BringInImmediate(false);
        }

        /// <summary>
        /// Snaps instead of animating but still sets state BringIn, so the next Update with nothing
        /// playing moves to Active and fires OnBringInComplete. refreshAnchors is not read.
        /// </summary>
        public void BringInImmediate(bool refreshAnchors)
        {
            enabled = true;
            if (modifyActiveStateOfTweeners)
            { 
                gameObject.SetActive(true);
            }
            if (tweens == null)
            {
                Awake();
            }
            SnapTweenGroup(bringInTweenGroup);
            SetCollidersActive(true);
            state = ControlState.BringIn;
        }

        /// <summary>
        /// Rewinds each tweener of the group to its start and stops it.
        /// </summary>
        public void DisableTweenGroup(int tweenGroup)
        {
            for (int i = 0; i < tweens.Length; i++)
            {
                if ((tweens[i] != null) && (tweens[i].tweenGroup == tweenGroup))
                {
                    if (tweens[i] != null)
                    {
                        tweens[i].ResetToBeginning();
                    }
                    if (tweens[i] != null)
                    {
                        tweens[i].enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only from BringIn or Active. A bring-in still running is rewound and stopped first,
        /// so its tweeners do not keep driving the same properties during the dismiss.
        /// </summary>
        public void Dismiss()
        {
            if (!Dismissed())
            {
                enabled = true;
                if (tweens == null)
                {
                    Awake();
                }
                if (state == ControlState.BringIn)
                {
                    DisableTweenGroup(bringInTweenGroup);
                }
                StartTweenGroup(dismissTweenGroup);
                SetCollidersActive(false);
                state = ControlState.Dismiss;
            }
        }

        /// <summary>
        /// Both the dismissing and the fully inactive state count as dismissed.
        /// </summary>
        public bool Dismissed()
        {
            return ((state == ControlState.Dismiss) || (state == ControlState.Inactive));
        }

        /// <summary>
        /// Goes straight to Inactive and fires OnDismissComplete in this call; LateUpdate then
        /// hides the object.
        /// </summary>
        public void DismissImmediate()
        {
            enabled = true;
            if (tweens == null)
            {
                Awake();
            }
            SnapTweenGroup(dismissTweenGroup);
            SetCollidersActive(false);
            state = ControlState.Inactive;
            if (OnDismissComplete != null)
            {
                OnDismissComplete(this);
            }
        }

        /// <summary>
        /// Activates and prepares the controller without starting any tween group.
        /// </summary>
        public void Init()
        {
            enabled = true;
            if (modifyActiveStateOfTweeners)
            {
                gameObject.SetActive(true);
            }
            if (tweens == null)
            {
                Awake();
            }
            // SendMessage runs Update on every component of this GameObject that has one, so a
            // pending state change can complete at once.
            SendMessage("Update", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Does nothing unless Inactive. It then hides the object and disables this component,
        /// which stops Update from polling until a later call re-enables it.
        /// </summary>
        private void LateUpdate()
        {
            if (state != ControlState.Inactive)
            {
                return;
            }
            if (modifyActiveStateOfTweeners)
            {
                gameObject.SetActive(false);
                if (gameObject.GetComponent<UIWidget>() != null)
                {
                    gameObject.GetComponent<UIWidget>().SetDirty();

                    // A widget or panel left at alpha 0, for example by a fade-out, is reset to 1
                    // so it is visible when next shown.
                    if (gameObject.GetComponent<UIWidget>().alpha == 0)
                    {
                        gameObject.GetComponent<UIWidget>().alpha = 1;
                    }
                }

                if (gameObject.GetComponent<UIPanel>() != null)
                {
                    if (gameObject.GetComponent<UIPanel>().alpha == 0) 
                    {
                        
                        gameObject.GetComponent<UIPanel>().alpha = 1;
                    }

                    gameObject.GetComponent<UIPanel>().SetDirty();
                }
            }
            enabled = false;
        }

        private void SetCollidersActive(bool active)
        {
            if (colliders != null)
            {
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i] != null)
                    {
                        colliders[i].enabled = active;
                    }
                }
            }
        }

        /// <summary>
        /// Play(false) followed by Sample(1f, true) puts each tweener of the group at its end
        /// value; it is then disabled so it does not continue playing.
        /// </summary>
        private void SnapTweenGroup(int group)
        {
            foreach (UITweener tween in tweens)
            {
                if ((tween != null) && (tween.tweenGroup == group))
                {
                    tween.Play(false);
                    tween.Sample(1f, true);
                    tween.enabled = false;
                }
            }
        }

        /// <summary>
        /// Rewinds each tweener of the group and plays it forward from its start.
        /// </summary>
        private void StartTweenGroup(int group)
        {
            foreach (UITweener item in tweens)
            {
                if ((item != null) && (item.tweenGroup == group))
                {
                    item.ResetToBeginning();
                    item.Play(true);
                }
            }
        }

        /// <summary>
        /// Runs each frame while enabled and treats a group as finished once no Once-style tweener
        /// is still running. Example: after BringIn, the frame the last bring-in tweener finishes
        /// and disables itself, state becomes Active and OnBringInComplete fires.
        /// </summary>
        private void Update()
        {
            if (tweens == null)
            {
                return;
            }
            var anyPlaying = false;
            foreach (UITweener item in tweens)
            {
                // A tweener whose own GameObject is inactive does not count as playing, so it
                // cannot hold back the state change.
                if ((item != null) && (item.style == UITweener.Style.Once) && item.enabled &&
                    ((item.gameObject).activeSelf))
                {
                    anyPlaying = true;
                    break;
                }
            }
            if (anyPlaying)
            {
                return;
            }
            // Reaching Inactive here lets LateUpdate in the same frame hide the object after
            // OnDismissComplete has run.
            if (state == ControlState.Dismiss)
            {
                state = ControlState.Inactive;
                if (OnDismissComplete != null)
                {
                    OnDismissComplete(this);
                }
            }
            else if (state == ControlState.BringIn)
            {
                // When colliders are managed, they are switched off and on again as bring-in
                // completes.
                state = ControlState.Active;
                if (modifyActiveStateOfColliders)
                {
                    SetCollidersActive(false);
                    SetCollidersActive(true);
                }
                if (OnBringInComplete != null)
                {
                    OnBringInComplete(this);
                }
            }
        }
    }
}
