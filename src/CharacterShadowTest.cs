/*
 * Projects a character's shadow. Renderers on the caster layers under this object are gathered,
 * their combined bounds place a hidden projector object that follows the light's rotation, and a
 * render texture bound to the projector material holds the shadow map. Awake picks the texture
 * size, and OnEnable builds the render texture, the projector object and the material. LateUpdate
 * moves the projector and pushes the shadow lightness to shaders, and OnDisable destroys what
 * OnEnable built. Show gates the whole component on the quality setting and refreshes the renderer
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 产生阴影效果
/// </summary>
public class CharacterShadowTest : MonoBehaviour
{
    public bool isUsedBlur = false;

    //阴影透明度
    public float lightNess = 0.7f;

    //阴影投射距离
    public float castingDistance = 10f;

    /// <summary>
    /// Side length of the square shadow map; Awake overwrites it before OnEnable creates the
    /// texture.
    /// </summary>
    [System.NonSerialized]
    public int textureSize = 512;





    //阴影shader
    [System.NonSerialized]
    public Material m_ShadowMaterial;

    [System.NonSerialized]
    public Material m_ProjectorMaterial;

    [System.NonSerialized]
    public Material m_ProjectorNoFallOffMaterial;


    //阴影层
    public LayerMask shadowCasterLayer = 0;

    //地板导航层
    public LayerMask shadowReceiverLayer = -1;

    public Transform lightTrans;

    public Texture falloffTex;


    /// <summary>
    /// Renderers on the caster layers, refilled by GetAllRender and emptied in OnDisable.
    /// </summary>
    List<Renderer> mRenderList;



    /// <summary>
    /// The last lightness sent to shaders; it starts at 0, so the first LateUpdate with a nonzero
    /// lightNess sends it.
    /// </summary>
    float mLightNess;
    RenderTexture mShadowmap;


    [System.NonSerialized]
    public Transform mShowProjectorTrans;
    [System.NonSerialized]
    public Transform parentTransform = null;

    [System.NonSerialized]
    public Shader mShowShader;

    /// <summary>
    /// Creates the material on first access from a hidden shader and flags the shader and material
    /// so they are neither shown nor saved; all three material properties work this way.
    /// </summary>
    Material shadowMaterial
    {
        get
        {
            if (m_ShadowMaterial == null)
            {
                m_ShadowMaterial = new Material(Shader.Find("Hidden/ShadowMat"));
                m_ShadowMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
                m_ShadowMaterial.hideFlags = HideFlags.HideAndDontSave;
            }

            return m_ShadowMaterial;
        }
    }

    Material projectorMaterial
    {
        get
        {
            if (m_ProjectorMaterial == null)
            {

                m_ProjectorMaterial = new Material(Shader.Find("Hidden/ShadowProjectorMultiply"));
                m_ProjectorMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
                m_ProjectorMaterial.hideFlags = HideFlags.HideAndDontSave;

            }
            return m_ProjectorMaterial;
        }
    }

    Material projectorNoFallOffMaterial
    {
        get
        {
            if (m_ProjectorNoFallOffMaterial == null)
            {

                m_ProjectorNoFallOffMaterial = new Material(Shader.Find("Hidden/ShadowProjectorMultiplyNoFall"));
                m_ProjectorNoFallOffMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
                m_ProjectorNoFallOffMaterial.hideFlags = HideFlags.HideAndDontSave;

            }
            return m_ProjectorNoFallOffMaterial;
        }
    }

    /// <summary>
    /// 正常开启角色阴影
    /// </summary>
    public void Show()
    {


        // Enabling a disabled component runs OnEnable, and the renderer list is then refreshed
        // again so children added since then are included.
        if (QualityManager.isShowShadowAndOutline())
        {
            enabled = true;
            GetAllRender();
        }
        else
        {
            enabled = false;
        }

    }

    void Awake()
    {
        mRenderList = new List<Renderer>();
        parentTransform = transform;

        // ShopRoot always gets 1024; elsewhere High quality gets 2048 and every other level gets
        // 1024.
        if (this.name == "ShopRoot")
        {
            textureSize = 1024;
        }
        else
        {

            if (QualityManager.CurrentQuality == Quality.High)
            {
                textureSize = 2048;
            }
            else
            {
                textureSize = 1024;
            }
        }
    }



    void OnEnable()
    {
        // Without a light or any caster layer there is nothing to project, so the component turns
        // itself off; a LayerMask of 0 selects no layers.
        if (lightTrans == null || (int)shadowCasterLayer == 0)
        {
            Debug.Log("No shadow caster layer assigned! Disabling CharacterShadow script");
            enabled = false;
            return;
        }

        // Caster layers are removed from the receiver mask: with receivers at -1 (all layers) and
        // casters on layer 8 only, every layer except 8 stays.
        shadowReceiverLayer &= ~shadowCasterLayer;

        mShadowmap = new RenderTexture(textureSize, textureSize, 0);




        // ARGB1555 is used only where supported; otherwise the texture keeps its default format.
        if (SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555))
        {
            mShadowmap.format = RenderTextureFormat.ARGB1555;
        }

        mShadowmap.hideFlags = HideFlags.HideAndDontSave;

        mShadowmap.name = " _Shadowmap";

        mShadowmap.useMipMap = false;           

        GameObject obj = new GameObject("_ShadowProjector");
        obj.hideFlags = HideFlags.HideAndDontSave;
        mShowProjectorTrans = obj.transform;
        // The projector starts rotated 90° about X; LateUpdate replaces this rotation with the
        // light's.
        mShowProjectorTrans.localRotation = Quaternion.AngleAxis(90, Vector3.right);

        mShowShader = shadowMaterial.shader;


        // The falloff material is chosen only when a falloff texture is assigned, and only that
        // variant receives _FalloffTex.
        Material material = (falloffTex != null) ? projectorMaterial : projectorNoFallOffMaterial;
        material.shader.hideFlags = HideFlags.HideAndDontSave;
        material.hideFlags = HideFlags.HideAndDontSave;

        material.SetTexture("_ShadowTex", mShadowmap);

        if (falloffTex != null)
        {
            material.SetTexture("_FalloffTex", falloffTex);
        }

        GetAllRender();


    }


    void LateUpdate()
    {
        Vector3 extents;
        Vector3 center;
        // Nothing moves when no caster renderer is alive, since the bounds are meaningless then.
        if (GetAllRendererBounds(out center, out extents))
        {
            // distance becomes the largest padded extent on any axis, and is forced to 50 on
            // ShopRoot.
            float distance = extents.x;
            if (extents.y > distance)
            {
                distance = extents.y;
            }

            if (extents.z > distance)
            {
                distance = extents.z;
            }



            if (this.name == "ShopRoot")
            {
                distance = 50;
            }

            mShowProjectorTrans.position = center;

            if (lightTrans != null)
            {
                mShowProjectorTrans.rotation = lightTrans.rotation;
            }
            
            // Lightness is clamped to 0–1 and pushed as a global shader colour only when it has
            // changed, which avoids a global write every frame.
            lightNess = Mathf.Clamp01(lightNess);

            if (lightNess != mLightNess)
            {
                mLightNess = lightNess;
                Shader.SetGlobalColor("_ShadowLightness", new Color(mLightNess, mLightNess, mLightNess, 0));
            }
        }

    }

    void OnDisable()
    {
        if (mRenderList != null)
        {
            mRenderList.Clear();
        }
        


        // The projector is detached before DestroyImmediate; the next OnEnable rebuilds both the
        // projector and the shadow map.
        if (mShowProjectorTrans != null)
        {
            mShowProjectorTrans.parent = null;
            DestroyImmediate(mShowProjectorTrans.gameObject);
        }


        mShowProjectorTrans = null;
        
        if (mShadowmap != null)
        {
            DestroyImmediate(mShadowmap);
        }

        mShadowmap = null;
    }






    /// <summary>
    /// Rebuilds the caster list from renderers under parentTransform, keeping each one whose layer
    /// bit is in shadowCasterLayer: a renderer on layer 8 is kept when the mask contains 1 &lt;&lt;
    /// 8 = 256.
    /// </summary>
    public void GetAllRender()
    {
        mRenderList.Clear();

        Renderer[] renderArry = parentTransform.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < renderArry.Length; ++i)
        {
            if (renderArry[i] == null)
            {
                continue;
            }
            else
            {
                if ((1 << renderArry[i].gameObject.layer & shadowCasterLayer.value) == 0)
                {
                    continue;
                }
            }
            mRenderList.Add(renderArry[i]);
        }
    }

    /// <summary>
    /// 获得模型包围盒
    /// </summary>
    private bool GetAllRendererBounds(out Vector3 center, out Vector3 extents)
    {
        // Min and max start at the opposite float extremes, so the first live renderer's box
        // replaces them; if no renderer is alive, hasBounds stays false.
        int n = mRenderList.Count;
        bool hasBounds = false;
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        for (int i = 0; i < n; ++i)
        {

            Renderer renderer = mRenderList[i];
            if (renderer != null)
            {
                Bounds bounds = renderer.bounds;
                var c = bounds.center;
                var e = bounds.extents;
                var xa = c.x - e.x;
                if (xa < min.x)
                {
                    min.x = xa;
                }
                var xb = c.x + e.x;
                if (xb > max.x)
                {
                    max.x = xb;
                }
                xa = c.y - e.y;
                if (xa < min.y)
                {
                    min.y = xa;
                }
                xb = c.y + e.y;
                if (xb > max.y)
                {
                    max.y = xb;
                }
                xa = c.z + e.z;
                if (xa > max.z)
                {
                    max.z = xa;
                }
                xb = c.z - e.z;
                if (xb < min.z)
                {
                    min.z = xb;
                }


                hasBounds = true;
            }

        }
        // The centre is the midpoint of the union box, and each extent is 60% of the box size on
        // that axis plus 50; for example, x from -1 to 1 gives centre 0 and extent 0.6 * 2 + 50 =
        // 51.2.
        center.x = (0.5f * (max.x + min.x));
        center.y = (0.5f * (max.y + min.y));
        center.z = (0.5f * (max.z + min.z));

        extents.x = (0.6f * (max.x - min.x)) + 50;
        extents.y = (0.6f * (max.y - min.y)) + 50;
        extents.z = (0.6f * (max.z - min.z)) + 50;
 
     
        return hasBounds;
    }

}
