/*
 * Runs the shot timing meter: a thumb crosses a bar allH units wide centred on 0, and its position
 * at the shot decides the result. Show places the perfect (green) and good (blue) bands from the
 * level's Dial data and, by Platform.GetVersion33, picks one of two motions. Update moves the
 * thumb and forces ClickAction when time runs out. ClickAction restores normal time and calls
 * Shot, which passes GetAns to Ball.Instance.ShotAction.
 */
using System;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using ThinkingAnalytics;
using UnityEngine;

public class ShotItem : MonoBehaviour
{
	private void Awake()
	{
		this.leftX = -this.allH / 2f;
		this.rightX = this.allH / 2f;
	}

	public void Show()
	{
		this.waitTime = 0f;
		this.realDeltaTime = 0f;
		base.gameObject.SetActive(true);
		this.level = GameManager.Instance.modeManager.GetLevel();
		if (Platform.GetVersion33() == 0)
		{
			// With both values 1 the game runs at normal speed, and the thumb crosses 554 units in
			// one unscaled second.
			Time.timeScale = this.realTime / this.clickTime;
			this.speed = this.allH / this.clickTime;
		}
		else
		{
			this.nowShowIndex = HelpUtil.shotIndex;
			this.shotAimTime = GlobalCsv.Get().tableTime[this.nowShowIndex];
			// After 0.5 scaled seconds SetTime nearly freezes game time unless the player has
			// clicked; the thumb keeps moving on unscaled time.
			base.Invoke("SetTime", 0.5f);
			this.speed = this.allH;
			// final_point is a percentage of the bar, so 50 gives 0, the centre.
			this.finishPointX = (float)CsvUtils.GetFinalPoint(this.level).final_point * this.allH / 100f + this.leftX;
		}
		this.thumb.transform.localPosition = new Vector3(this.leftX, 0f, 0f);
		this.pos.x = this.leftX;
		this.isLeft = true;
		this.data = CsvUtils.GetDial(this.level);
		this.green.transform.localPosition = new Vector3((float)this.data.perfect_begin * this.allH / 100f + this.leftX, 0f, 0f);
		this.blue.transform.localPosition = new Vector3((float)this.data.good_begin * this.allH / 100f + this.leftX, 0f, 0f);
		this.green.GetComponent<UISprite>().SetDimensions((int)((float)(this.data.perfect_end - this.data.perfect_begin) * this.allH / 100f), 70);
		this.blue.GetComponent<UISprite>().SetDimensions((int)((float)(this.data.good_end - this.data.good_begin) * this.allH / 100f), 50);
		// Band bounds in bar units, truncated toward zero: perfect_begin 40 gives 221.6 - 277 =
		// -55.4, stored as -55.
		this.pL = (int)((float)this.data.perfect_begin * this.allH / 100f + this.leftX);
		this.pR = (int)((float)this.data.perfect_end * this.allH / 100f + this.leftX);
		this.gL = (int)((float)this.data.good_begin * this.allH / 100f + this.leftX);
		this.gR = (int)((float)this.data.good_end * this.allH / 100f + this.leftX);
		this.isTutorial = false;
		this.isStop = false;
		this.isClick = false;
		this.isInTutorial = false;
		if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial && GameManager.Instance.modeManager.tutorNum == 1)
		{
			this.isInTutorial = true;
			this.isTutorial = true;
		}
	}

	private void SetTime()
	{
		if (!this.isInTutorial && !this.isClick)
		{
			Time.timeScale = 0.0001f;
		}
	}

	private void Update()
	{
		this.waitTime += Time.deltaTime;
		this.realDeltaTime += Time.unscaledDeltaTime;
		if (this.isStop)
		{
			return;
		}
		if (Platform.GetVersion33() == 0)
		{
			if (this.isLeft)
			{
				this.pos.x = this.pos.x + Time.unscaledDeltaTime * this.speed;
				// In the tutorial the thumb stops at the centre of the perfect band; ClickAction
				// is ignored until then.
				if (this.isTutorial && this.pos.x > (float)(this.pL + this.pR) / 2f)
				{
					Time.timeScale = 0.0001f;
					this.isTutorial = false;
					this.isStop = true;
				}
				if (this.pos.x > this.rightX)
				{
					this.ClickAction();
				}
			}
			this.thumb.transform.localPosition = this.pos;
			return;
		}
		// firstNum counts whole shotAimTime periods, and secondNum is progress through the current
		// one out of baseNum. Example: shotAimTime 0.8 at 2.0 s gives firstNum 2 and secondNum
		// 5000, so the curve is read at 0.5 going forward; odd periods read it backwards.
		int secondNum = this.GetSecondNum(this.realDeltaTime);
		int firstNum = this.GetFirstNum(this.realDeltaTime);
		if (firstNum % 2 == 0)
		{
			this.pos.x = this.curve[this.nowShowIndex].Evaluate((float)secondNum / this.baseNum) * this.allH + this.leftX;
			if (this.isTutorial && this.pos.x > (float)(this.pL + this.pR) / 2f)
			{
				Time.timeScale = 0.0001f;
				this.isTutorial = false;
				this.isStop = true;
			}
		}
		else
		{
			this.pos.x = this.curve[this.nowShowIndex].Evaluate(1f - (float)secondNum / this.baseNum) * this.allH + this.leftX;
			// The shot is forced on return pass shotAimNum once the thumb is left of finishPointX,
			// or on any later period.
			if (this.pos.x < this.finishPointX && firstNum == this.shotAimNum[this.nowShowIndex])
			{
				this.ClickAction();
			}
			else if (firstNum > this.shotAimNum[this.nowShowIndex])
			{
				this.ClickAction();
			}
		}
		this.thumb.transform.localPosition = this.pos;
	}

	/// <summary>
	/// Mode 0 hides the meter here; the other mode only freezes the thumb, and Shot hides it.
	/// </summary>
	public void Hide()
	{
		Time.timeScale = 1f;
		if (Platform.GetVersion33() == 0)
		{
			base.gameObject.SetActive(false);
			return;
		}
		this.isStop = true;
	}

	/// <summary>
	/// Runs once per Show. Shot waits until waitTime, scaled time since Show, reaches shotTime: at
	/// 0.5 it fires 0.4 s later.
	/// </summary>
	public void ClickAction()
	{
		if (this.isTutorial)
		{
			return;
		}
		if (this.isClick)
		{
			return;
		}
		this.isClick = true;
		this.Hide();
		if (this.waitTime > this.shotTime)
		{
			this.Shot();
			return;
		}
		base.Invoke("Shot", this.shotTime - this.waitTime);
	}

	private void Shot()
	{
		if (Platform.GetVersion33() == 1)
		{
			base.gameObject.SetActive(false);
		}
		int ans = this.GetAns();
		if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial && GameManager.Instance.modeManager.tutorNum == 1)
		{
			ans = 1;
		}
		Ball.Instance.ShotAction(ans);
	}

	/// <summary>
	/// Perfect is tested first, so overlapping bands count as perfect. A good hit returns 3 with
	/// frame_hit_rate percent chance, because Range(0,100) yields 0 to 99.
	/// </summary>
	public int GetAns()
	{
		if (this.pos.x >= (float)this.pL && this.pos.x <= (float)this.pR)
		{
			return 1;
		}
		if (this.pos.x >= (float)this.gL && this.pos.x <= (float)this.gR)
		{
			Shoot shoot = CsvUtils.GetShoot(this.level);
			if (UnityEngine.Random.Range(0, 100) < shoot.frame_hit_rate)
			{
				return 3;
			}
			return 2;
		}
		return 0;
	}

	private int GetSecondNum(float time)
	{
		int firstNum = this.GetFirstNum(time);
		return (int)((time - firstNum * this.shotAimTime) / this.shotAimTime * this.baseNum);
	}

	private int GetFirstNum(float time)
	{
		return Mathf.FloorToInt(time / this.shotAimTime);
	}

	private float allH = 554f;

	private float clickTime = 1f;

	private float realTime = 1f;

	private int[] shotAimNum = new int[]
	{
		5,
		3,
		1
	};

	private float shotTime = 0.9f;

	private int baseNum = 10000;

	public GameObject thumb;

	public GameObject green;

	public GameObject blue;

	public AnimationCurve[] curve;

	private bool isLeft;

	private float leftX;

	private float rightX;

	private Dial data;

	private int level;

	private float waitTime;

	private float realDeltaTime;

	private int pL;

	private int pR;

	private int gL;

	private int gR;

	private float finishPointX;

	private int nowShowIndex;

	private float shotAimTime;

	private bool isInTutorial;

	private float speed;

	private Vector3 pos;

	private bool isTutorial;

	public bool isStop;

	private bool isClick;
}
