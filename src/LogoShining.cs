/*
 * Alternates a UITexture material between a one-second sweep and a two-second pause by swapping
 * the texture's onRender callback, with one timer fTime counting both phases.
 */
using UnityEngine;

public class LogoShining : MonoBehaviour {
	private Material mat;
	float showTime=1;
	float fTime=0;
	bool isPaused=false;
	
	void Awake()
	{
		mat=GetComponent<UITexture>().material;
		GetComponent<UITexture>().onRender=Show;
	}

	void Show(Material mat)
	{
		// During the sweep fTime runs from 0 to showTime, so the value climbs from -0.5 to 0.5.
		mat.SetFloat("_uvaddspeed",fTime/showTime-0.5f);
	}

	void Hide(Material mat)
	{
		mat.SetFloat("_uvaddspeed",0.5f);

	}
	
	void Update () {
		if(!isPaused)
		{
			fTime+=Time.deltaTime;
			if(fTime>showTime)
			{
				fTime=0;
				isPaused=true;
				GetComponent<UITexture>().onRender=Hide;
				return;
			}
		}

		if(isPaused)
		{
			fTime+=Time.deltaTime;
			if(fTime>2)
			{
				fTime=0;
				isPaused=false;
				GetComponent<UITexture>().onRender=Show;
				return;
			}
		}
	}
}
