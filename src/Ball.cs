/*
 * Drives the one game ball. An Actor that touches it catches it, and the ball then rides that
 * actor's basketballBone every frame. When dropped, or when it leaves the court bounds, it falls
 * free under physics. When shot, it flies to the hoop along a precomputed arc. Setting Catcher is
 * the hub: it triggers the catcher's highlight, the team sound and teamType, and Update then
 * parents the ball and moves the team's foot marker. Shot sets isDunk so collisions stop catching.
 * ShotAction, called directly for the player or by AIShot for the AI, runs ShotBallMove, whose
 * index picks how the shot ends.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Serialization;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;

public class Ball : MonoBehaviour
{
	/// <summary>
	/// Set to whichever Ball ran Awake last; other code reaches the ball through it.
	/// </summary>
	public static Ball Instance;

	private Rigidbody cacheRigidbody;

	public E_TeamType teamType;

	private GameObject fxObj;

	private TrailRenderer[] trail;

	private int m_ballId;

	private bool isBlink;

	private Renderer rd;

	/// <summary>
	/// Flash value counts down from 1 to 0 at blinkSpeed per second and then wraps to 1; initLight
	/// keeps the material's value so StopBlink can restore it.
	/// </summary>
	private float blinkLight;

	private float blinkSpeed = 2f;
	private float initLight;

	/// <summary>
	/// The setter only acts on a real change, so assigning the same actor again plays no sound.
	/// Clearing it sets teamType back to Player, so a null catcher also plays the cheer sound.
	/// </summary>
	public Actor Catcher
	{
		get { return catcher; }
		set
		{
			if (catcher != value)
			{
				catcher = value;
				if (catcher != null)
				{
					catcher.StartWhite();
				}

				teamType = Catcher != null ? Catcher.teamType : E_TeamType.Player;

				if (teamType == E_TeamType.Player)
				{
					AudioManager.Instance.PlaySound(SoundIds.Game_cheer);
				}
				else if (teamType == E_TeamType.Enmey)
				{
					AudioManager.Instance.PlaySound(SoundIds.Game_humming);
				}

				if (Catcher != null && Catcher.actorType == E_ActorType.MyPlayer)
				{
					GameManager.Instance.fxManager.HideFire();
				}
			}
		}
	}

	private Actor catcher;

	private Vector3 parentDir = Vector3.zero;

	/// <summary>
	/// While true, OnCollisionEnter ignores hits and UpdateDunk cannot fire again; Shot and
	/// UpdateDunk set it, while Reset and shot outcomes 0 and 2 clear it.
	/// </summary>
	public bool isDunk;

	private Vector3 shadowPos;

	private float ballY;

	void Awake()
	{
		Instance = this;
		cacheRigidbody = gameObject.GetComponent<Rigidbody>();
	}


	public void UpdateBlink()
	{
		if (isBlink)
		{
			// With blinkSpeed 2 at 60 fps, each frame subtracts about 0.033, so one full 1-to-0 cycle
			// lasts half a second.
			blinkLight -= Time.deltaTime * blinkSpeed;
			if (blinkLight < 0)
			{
				blinkLight = 1;
			}

			rd.material.SetFloat("_LightFlash", blinkLight);
		}
	}

	public void StopBlink()
	{
		if (isBlink)
		{
			isBlink = false;
			rd.material.SetFloat("_LightFlash", initLight);
		}
	}

	public void StartBlink()
	{
		if (!isBlink)
		{
			// Only ball id 1 blinks; for other ids isBlink stays false, so UpdateBlink and
			// StopBlink do nothing. The renderer and starting value are captured here, so
			// StopBlink relies on StartBlink having run first.
			if (m_ballId == 1)
			{
				isBlink = true;
				rd = GetComponentInChildren<MeshRenderer>();
				blinkLight = 1;
				initLight = rd.material.GetFloat("_LightFlash");
			}
		}
	}



	public void Init(int ballId)
	{
		m_ballId = ballId;

		// fxObj and trail exist only when effects are enabled; HideTrail and SetTrail check the
		// same flag before touching them.
		if (QualityManager.isShowFx())
		{
			fxObj = Instantiate(Resources.Load(_Scripts.CsvDataUtil.CsvUtils.GetBallFxName(ballId))) as GameObject;
			fxObj.transform.parent = transform;
			fxObj.transform.localPosition = Vector3.zero;
			fxObj.transform.localScale = Vector3.one;

			trail = fxObj.GetComponentsInChildren<TrailRenderer>();
		}

		ShellManager.Instance.ballLightScene.SetActive(true);

		gameObject.layer = HelpUtil.ballLayer;
		NGUITools.SetChildLayerOnlyMeshRender(transform, HelpUtil.ballLayer);
	}

	/// <summary>
	/// Only the current catcher can drop the ball. It is placed 15 units up and 5 along the actor's
	/// facing, then handed to physics with zero velocity.
	/// </summary>
	public void DropBall(Actor _Player)
	{
		if (Catcher != null && _Player == catcher)
		{
			_Player.StopWhite();
			Catcher = null;

			if (transform.parent != null)
			{
				parentDir = _Player.transform.forward;
				transform.parent = null;

				transform.position = transform.position + 15 * Vector3.up + parentDir * 5;
				cacheRigidbody.isKinematic = false;
				cacheRigidbody.velocity = Vector3.zero;
				cacheRigidbody.angularVelocity = Vector3.zero;
			}
		}
	}

	void OnCollisionEnter(Collision _Collision)
	{
		if (isDunk)
		{
			return;
		}

		// An Actor catches the ball only when nobody holds it and the actor is not in Bump or Fly;
		// the actor then switches to Hold.
		Actor a = _Collision.transform.GetComponent<Actor>();
		if (a)
		{
			if (Catcher == null)
			{
				if (a.MoveType != E_MoveType.Bump && a.MoveType != E_MoveType.Fly)
				{
					Catcher = a;
					a.MoveType = E_MoveType.Hold;
				}
			}
		}
	}

	void UpdateBounds()
	{
		// sizeX bounds x, sizeY bounds z, and y below -10 counts as fallen out. A held ball
		// outside the bounds is taken from its carrier, who goes Idle. A loose ball is moved 20
		// units toward the origin and given speed 20 in that direction.
		if (transform.position.x > HelpUtil.sizeX || transform.position.x < -HelpUtil.sizeX
															|| transform.position.z > HelpUtil.sizeY || transform.position.z < -HelpUtil.sizeY
															|| transform.position.y < -10)
		{
			if (Catcher)
			{
				var actor = catcher;
				Catcher = null;
				actor.MoveType = E_MoveType.Idle;
				actor.StopWhite();
			}
			else
			{
				var dir = -transform.position.normalized;
				transform.position = transform.position + dir * 20;
				cacheRigidbody.velocity = dir * 20;
			}
		}
	}

	/// <summary>
	/// The dunk zone is x strictly between -AimX and AimX, with z above AimY for the Player team or
	/// below -AimY for the Enemy team. Setting isDunk makes OnEnterDunkAction fire only once.
	/// </summary>
	void UpdateDunk()
	{
		if (Catcher != null && isDunk == false)
		{
			if (transform.position.x > -HelpUtil.AimX)
			{
				if (transform.position.x < HelpUtil.AimX)
				{
					if (transform.position.z > HelpUtil.AimY)
					{
						if (Catcher.teamType == E_TeamType.Player)
						{
							isDunk = true;
							GameManager.Instance.OnEnterDunkAction.Invoke(Catcher);
						}
					}

					if (transform.position.z < -HelpUtil.AimY)
					{
						if (Catcher.teamType == E_TeamType.Enmey)
						{
							isDunk = true;
							GameManager.Instance.OnEnterDunkAction.Invoke(Catcher);
						}
					}
				}
			}
		}
	}

	public bool IsBallCatcher(Actor actor)
	{
		return actor == Catcher;
	}

	/// <summary>
	/// Passing true keeps the ball shadow visible for a loose ball; false hides it along with both
	/// foot markers.
	/// </summary>
	void HideFoot(bool isFree = false)
	{
		if (!isFree)
		{
			if (GameManager.Instance.ballShadow.activeSelf)
			{
				GameManager.Instance.ballShadow.SetActive(false);
			}	
		}

		if (GameManager.Instance.footObj0.activeSelf)
		{
			GameManager.Instance.footObj0.SetActive(false);
		}

		if (GameManager.Instance.footObj1.activeSelf)
		{
			GameManager.Instance.footObj1.SetActive(false);
		}
	}

	void UpdateShadow()
	{
		// Below y -4 the shadow is hidden. Otherwise its scale is the ball height clamped to
		// 10–20: y 5 gives 10 and y 30 gives 20. It sits under the ball at height 1.5.
		if (transform.position.y < -4)
		{
			if (GameManager.Instance.ballShadow.activeSelf)
			{
				GameManager.Instance.ballShadow.SetActive(false);
			}

			return;
		}

		if (!GameManager.Instance.ballShadow.activeSelf)
		{
			GameManager.Instance.ballShadow.SetActive(true);
		}


		shadowPos = transform.position;
		ballY = shadowPos.y;
		ballY = Mathf.Clamp(ballY, 10, 20);
		GameManager.Instance.ballShadow.transform.localScale = ballY * Vector3.one;
		shadowPos.y = 1.5f;
		GameManager.Instance.ballShadow.transform.position = shadowPos;
	}

	void Update()
	{
		// During a Dunk move the ball is pinned to its parent's origin and all markers are hidden;
		// bounds, shadow, dunk, blink and shot updates are skipped.
		if (Catcher && Catcher.MoveType == E_MoveType.Dunk)
		{
			transform.localPosition = Vector3.zero;
			HideFoot(false);
			return;
		}

		UpdateBounds();


		if (Catcher != null)
		{
			// On the first frame after a catch, physics is stopped and the ball is reparented to
			// the catcher's bone; on later frames it is simply snapped back to local zero.
			if (transform.parent != Catcher.basketballBone)
			{
				if (cacheRigidbody.isKinematic == false)
				{
					cacheRigidbody.velocity = Vector3.zero;
					cacheRigidbody.isKinematic = true;
				}

				transform.parent = Catcher.basketballBone;
				transform.localPosition = Vector3.zero;
			}
			else
			{
				if (transform.localPosition != Vector3.zero)
				{
					transform.localPosition = Vector3.zero;
				}
			}

			// footObj0 marks a Player-team carrier and footObj1 an Enemy carrier; only one shows
			// at a time and it follows the carrier.
			if (Catcher.teamType == E_TeamType.Player)
			{
				if (!GameManager.Instance.footObj0.activeSelf)
				{
					GameManager.Instance.footObj0.SetActive(true);
				}

				if (GameManager.Instance.footObj1.activeSelf)
				{
					GameManager.Instance.footObj1.SetActive(false);
				}

				GameManager.Instance.footObj0.transform.position = Catcher.transform.position;
			}
			else
			{
				if (GameManager.Instance.footObj0.activeSelf)
				{
					GameManager.Instance.footObj0.SetActive(false);
				}

				if (!GameManager.Instance.footObj1.activeSelf)
				{
					GameManager.Instance.footObj1.SetActive(true);
				}

				GameManager.Instance.footObj1.transform.position = Catcher.transform.position;
			}
		}
		else
		{
			HideFoot(true);

			// Handles a catcher that was cleared while the ball was still parented: the ball is
			// detached and given back to physics at rest.
			if (transform.parent != null)
			{
				transform.parent = null;
				cacheRigidbody.isKinematic = false;
				cacheRigidbody.velocity = Vector3.zero;
				cacheRigidbody.angularVelocity = Vector3.zero;
			}
		}

		UpdateShadow();
		UpdateDunk();
		UpdateBlink();
		UpdateShot();
	}

	private float shotAimTime;
	private float shotTime = 5;
	private bool isTimeChange;

	/// <summary>
	/// When GetVersion32 returns 1, a ball held by MyPlayer is shot automatically, with the
	/// interval re-rolled between 5 and 10 seconds each time. In tutorial step 1, time is nearly
	/// frozen once the catcher can shoot; isTimeChange stops this repeating until Reset.
	/// </summary>
	private void UpdateShot()
	{
		if (Platform.GetVersion32() != 1)
		{
			return;
		}

		shotAimTime += Time.deltaTime;
		if (shotAimTime > shotTime)
		{
			shotAimTime = 0;
			shotTime = UnityEngine.Random.Range(5f, 10f);
			if (catcher != null)
			{
				if (catcher.actorType == E_ActorType.MyPlayer)
				{
					catcher.moveController.ShotAction();
				}
			}
		}

		if (isTimeChange == false)
		{
			if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
			{
				if (GameManager.Instance.modeManager.tutorNum == 1)
				{
					if (catcher != null && HelpUtil.IsCanShot(catcher))
					{
						isTimeChange = true;
						Time.timeScale = 0.0001f;
					}
				}
			}
		}
	}

	/// <summary>
	/// Trails are hidden before the ball jumps to height 10 and are turned back on by SetTrail 1
	/// second later.
	/// </summary>
	public void Reset()
	{
		HideTrail();
		isTimeChange = false;

		transform.position = Vector3.up * 10;
		Catcher = null;
		isDunk = false;
		transform.parent = null;
		cacheRigidbody.isKinematic = false;
		cacheRigidbody.velocity = Vector3.zero;
		cacheRigidbody.angularVelocity = Vector3.zero;

		Invoke("SetTrail", 1f);
	}

	private void HideTrail()
	{
		if (QualityManager.isShowFx())
		{
			for(int i = 0; i < trail.Length; i++)
				trail[i].enabled = false;
			fxObj.SetActive(false);
		}
	}

	private void SetTrail()
	{
		if (QualityManager.isShowFx())
		{
			fxObj.SetActive(true);

			for(int i = 0; i < trail.Length; i++)
				trail[i].enabled = true;
		}
	}

	public void ResetDunk(E_TeamType type)
	{
		Catcher = null;
		transform.parent = null;
		cacheRigidbody.isKinematic = false;
		cacheRigidbody.velocity = Vector3.down * 250f;
	}

	public void ResetResult()
	{
		HideTrail();
		// Parks the ball kinematic at (0, -9, 100); because y is below -4, UpdateShadow hides the
		// shadow.
		transform.position = new Vector3(0, -9, 100);
		Catcher = null;
		transform.parent = null;
		cacheRigidbody.isKinematic = true;
	}

	private Actor shotPlayer;
	private int _index;

	/// <summary>
	/// Setting isDunk keeps the ball from being caught during the shot. For MyPlayer this only
	/// starts the animation and the shot timer; ShotAction must then be called with the chosen
	/// index.
	/// </summary>
	public void Shot(Actor _actor)
	{
		shotPlayer = _actor;

		shotPlayer.StopWhite();
		shotPlayer.ResetSpeed();
		isDunk = true;

		if (_actor.actorType == E_ActorType.MyPlayer)
		{
			shotPlayer.animatorController.StartShot();
			ShellManager.Instance.ShowShotTime();
		}
		else
		{
			// The AI picks index 0 or 1 with equal chance and fires ShotAction 0.9 seconds later
			// through AIShot.
			if (UnityEngine.Random.Range(0, 100) < 50)
			{
				_index = 0;
			}
			else
			{
				_index = 1;
			}

			shotPlayer.animatorController.StartShot();
			Invoke("AIShot", 0.9f);
		}
	}

	void AIShot()
	{
		ShotAction(_index);
	}

	public void ShotAction(int index)
	{
		if (shotPlayer.actorType == E_ActorType.MyPlayer)
		{
			GameCamera.Instance.CameraBehaviour.SwitchShot();
		}

		StartCoroutine(ShotBallMove(index));
	}

	Vector3 aimPoint;
	/// <summary>
	/// speed is passed to TrajectoryManager; positions is reused for each shot's arc points, which
	/// OnDrawGizmos also draws.
	/// </summary>
	private float speed = 170;
	List<Vector3> positions = new List<Vector3>();

	IEnumerator ShotBallMove(int index)
	{
		// Flattening startP to y 0 keeps dir horizontal.
		Vector3 startP = transform.position;
		startP.y = 0;
		Vector3 dir;

		if (shotPlayer.teamType == E_TeamType.Player)
		{
			aimPoint = HelpUtil.defPlayerPos;
			dir = (HelpUtil.defPlayerPos - startP).normalized;
		}
		else
		{
			aimPoint = HelpUtil.defEnemyPos;
			dir = (HelpUtil.defEnemyPos - startP).normalized;
		}

		// Index 1 aims at the hoop centre, 2 at radius back toward the shooter, 3 at radius minus
		// 2 back, and 0 at radius back plus 10 to a random side. All targets are at height 48.
		switch (index)
		{
			case 0:
				aimPoint -= HelpUtil.radius * dir;
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					aimPoint.x -= 10;
				}
				else
				{
					aimPoint.x += 10;
				}

				aimPoint.y = 48f;
				break;
			case 1:
				aimPoint.y = 48f;
				break;
			case 2:
				aimPoint -= HelpUtil.radius * dir;
				aimPoint.y = 48f;
				break;
			case 3:
				aimPoint -= (HelpUtil.radius-2) * dir;
				aimPoint.y = 48f;
				break;
		}

		// Clearing Catcher and going kinematic lets the loop below set the position directly
		// without physics interfering.
		Catcher = null;
		if (transform.parent != null)
		{
			transform.parent = null;
			cacheRigidbody.isKinematic = true;
		}

		TrajectoryManager.CalculateTrajectory(positions, this.transform.position, aimPoint, speed);

		var len = TrajectoryManager.CalculateTotalTime(this.transform.position, aimPoint, speed);

		// Each frame adds deltaTime and samples the arc at that time until it reaches len; a 0.5 s
		// arc at 60 fps takes about 30 frames.
		var time = 0f;
		while (time < len)
		{
			time += Time.deltaTime;
			transform.position = TrajectoryManager.CalculateTrajectoryPosition(positions, len, time);
			yield return null;
		}

		// Outcome 0 bounces back toward the shooter at 10–40. Outcome 2 pops up 50 and back 50–70
		// within ±5 degrees. Both clear isDunk and switch the camera after 0.5 s. Outcomes 1 and 3
		// keep isDunk set, play the shot effect and then invoke OnExitDunkAction.
		switch (index)
		{
			case 0:
				cacheRigidbody.isKinematic = false;
				cacheRigidbody.velocity = -dir * UnityEngine.Random.Range(10f, 40f);
				cacheRigidbody.angularVelocity = Vector3.zero;
				isDunk = false;
				yield return new WaitForSeconds(0.5f);
				GameCamera.Instance.CameraBehaviour.Switch3RDSlow();
				break;
			case 1:
				cacheRigidbody.isKinematic = false;
				cacheRigidbody.velocity = Vector3.down;
				cacheRigidbody.angularVelocity = Vector3.zero;
				GameManager.Instance.fxManager.ShotAction(shotPlayer);
				yield return new WaitForSeconds(1);
				GameManager.Instance.OnExitDunkAction.Invoke(shotPlayer);
				break;
			case 2:
				cacheRigidbody.isKinematic = false;
				cacheRigidbody.velocity = Vector3.up * 50 - Quaternion.Euler(0, UnityEngine.Random.Range(-5f, 5f), 0) * dir * UnityEngine.Random.Range(50f, 70f);
				cacheRigidbody.angularVelocity = Vector3.zero;
				isDunk = false;
				yield return new WaitForSeconds(0.5f);
				GameCamera.Instance.CameraBehaviour.Switch3RDSlow();
				break;
			case 3:
				cacheRigidbody.isKinematic = false;
				cacheRigidbody.velocity = Vector3.up * 50;
				cacheRigidbody.angularVelocity = Vector3.zero;
				yield return new WaitForSeconds(1);
				GameManager.Instance.fxManager.ShotAction(shotPlayer);
				yield return new WaitForSeconds(1);
				GameManager.Instance.OnExitDunkAction.Invoke(shotPlayer);
				break;
		}
	}

	/// <summary>
	/// In play mode only, draws the last computed arc as cyan points joined by lines.
	/// </summary>
	public void OnDrawGizmos()
	{
		if (!Application.isPlaying)
		{
			return;
		}

		Gizmos.color = Color.cyan;


		if (positions != null && positions.Count > 1)
		{
			for (int i = 0; i < positions.Count - 1; i++)
			{
				Gizmos.DrawSphere(positions[i], 0.2f);
				Gizmos.DrawLine(positions[i], positions[i + 1]);
			}

			Gizmos.DrawSphere(positions[positions.Count - 1], 0.2f);
		}
	}
}
