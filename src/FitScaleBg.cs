/*
 * Scales a background on Awake so a 9:16 design fills the screen: taller screens stretch its
 * height, wider screens stretch its width; GetScale returns the inverse scale.
 */
using UnityEngine;

public class FitScaleBg : MonoBehaviour
{
    void Awake()
    {
        // Example: 1440x1920 gives 1440 / 1080 ≈ 1.333, and 1080x2400 gives 0.8, so the height is
        // scaled by 1.25.
        float fitScale = Screen.width / (9/16f * Screen.height);
        float fitScaleH = 1 / (Screen.width / (9/16f * Screen.height));
        if (((float)Screen.height ) / Screen.width>(16/9f)){
           
            transform.localScale = new Vector3( transform.localScale.x ,transform.localScale.y * fitScaleH,1);
			
        }else{
           
            transform.localScale = new Vector3( transform.localScale.x * fitScale,transform.localScale.y,1);

        }
       
    }

    public Vector3 GetScale()
    {
        var t=transform.localScale;
        return new Vector3(1/t.x, 1/transform.localScale.y, 1);
    }
}
