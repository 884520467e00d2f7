/*
 * Spins the menu ball about a random axis at speed 50 while it is not pressed, picking a new axis
 * every 3 seconds; fTime starts at 6 so the first frame picks one.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

public class BallRot : MonoBehaviour
{
	[System.NonSerialized]
	public GameObject shadow;

	private Vector3 dir = Vector3.zero;

	private float speed = 50;
	private float fTime = 6f;

	private void Update()
	{
		if (shadow.activeSelf == false)
		{
			shadow.SetActive(true);
			return;
		}

		if (ShellManager.Instance.isBallPress == false)
		{
			fTime += Time.deltaTime;
			if (fTime > 3)
			{
				fTime = 0;
				dir.x = Random.Range(-1f, 1f);
				dir.y = Random.Range(-1f, 1f);
				dir.z = Random.Range(-1f, 1f);
				dir = dir.normalized;
			}

			transform.Rotate(dir * Time.deltaTime * speed);
		}
	}
}
