/*
 * On Awake, widens the background by screen width over 9:16 width, but only on screens no taller
 * than 16:9.
 */
using UnityEngine;

public class FitScaleBgNew : MonoBehaviour
{
    void Awake()
    {
        float fitScale = Screen.width / (9/16f * Screen.height);
        if (!(((float)Screen.height ) / Screen.width>(16/9f))){
           
            transform.localScale = new Vector3( transform.localScale.x * fitScale,transform.localScale.y,1);

        }
       
    }
}
