/*
 * Drives an in-instance status panel that shows a clearance countdown, up to two star-grade goals,
 * and a remaining-time readout for PvP-style matches. OnShow reads the current dungeon and calls
 * SetInstanceInfo, which copies the template's evaluation entries into ConfigEvaEntry. For each
 * entry it binds slot k's slider, labels and tween groups to one goal type: death count, damage
 * ratio or time limit. Tick then refreshes the countdowns from the dungeon's UsedTime and plays
 * each warning tween once, guarded by the Played* flags. DyingTimeInc and UpdateDamageRatio take
 * in outside events, and ShowResult plays the earned tween of each goal that was met. mTempID and
 * DungeonOpened keep a template from being set up again until OnHide clears them.
 */
using PrilaLorGame.Data.DynamicInstanceConfig;
using UnityEngine;

public class DlgInstanceTime : DlgChild
{
	/// <summary>
	/// Group id that the death-count and damage slots move their second and third tweener objects
	/// to, so that their tweens leave the group held in groupid.
	/// </summary>
	private const int newid = 62;

	public UIPlayTween _OpenTween;

	public UIPlayTween[] _passTween;

	/// <summary>
	/// Indexed by star slot and filled from _tween2 and _tween3 in OnInit. In each inner array,
	/// index 0 is the earned-star tween played by ShowResult, 1 the failed or lost tween, and 2 the
	/// warning tween.
	/// </summary>
	private UIPlayTween[][] _tweens = new UIPlayTween[2][];

	/// <summary>
	/// Lead time in seconds: Tick plays the grade and clearance warnings once UsedTime plus this
	/// value reaches the limit.
	/// </summary>
	public int _warningTime;

	/// <summary>
	/// Remaining-death count at which ShowDyingTimes stops the open tween and plays the slot's
	/// warning tween.
	/// </summary>
	public int _dyingWaringTime;

	public UIPlayTween[] _tween2;

	public UIPlayTween[] _tween3;

	/// <summary>
	/// Per-slot copy of the template's evaluation type and parameter, filled by SetInstanceInfo in
	/// config order. FindStarIndex searches it to map a goal type to a UI slot.
	/// </summary>
	private DYNAMIC_INSTANCE_CONFIG.EvaEntry[] ConfigEvaEntry = new DYNAMIC_INSTANCE_CONFIG.EvaEntry[2];

	public GameObject _dungeonGrade;

	public UISlider _clearanceSlider;

	public DlgButton _exitInstanceBtn;

	public UILabel _timeLabel;

	public UILabel _arenaleftTime;

	public UISlider[] _slider;

	public UILabel[] _starname;

	public UILabel[] _starvalue;

	/// <summary>
	/// Tween group currently carried by each slot's tweener objects. It is seeded in OnInit from
	/// the warning tween's group, and each SetInstanceInfo call updates it so
	/// ChangeGOTweenerGroupID can find those tweeners again.
	/// </summary>
	private int[] groupid = new int[2];

	/// <summary>
	/// Damage-ratio percentage the damage goal needs; ShowResult grants that star when
	/// RealDamageRatio is at least this value.
	/// </summary>
	public int DamageRatioLimit;

	public UIScrollBar[] _scrollbars;

	public UISprite[] _scrollForegrounds;

	/// <summary>
	/// Seconds spent in the instance, copied from the dungeon at the start of each Tick.
	/// </summary>
	public float UsedTime;

	/// <summary>
	/// Template's last_seconds; the clearance countdown and slider count down to it.
	/// </summary>
	public float LastLimit;

	/// <summary>
	/// Time-limit goal's parameter in seconds; the grade countdown, its slider and ShowResult
	/// compare UsedTime against it.
	/// </summary>
	public float GradeLimit;

	public int RealDamageRatio;

	public int pvpCntNotifyAniGroupId = 41;

	public int pvpCntResetAniGroupId = 42;

	private int preDamageRatio;

	/// <summary>
	/// Set by SetInstanceInfo for a time-limit goal and cleared once Tick has played the expiry
	/// tween, so that tween plays only once.
	/// </summary>
	public bool IsGradeCounting;

	protected DlgInstanceTime.DUNGEON_STATE mState;

	protected DlgInstanceTime.INSTANCE_TYPE mType;

	protected int mTempID;

	protected int second;

	protected int gradeSecond;

	/// <summary>
	/// Gate for DyingTimeInc: it is cleared once the death allowance runs out, after which further
	/// deaths are no longer counted here.
	/// </summary>
	private bool needTickSevereTime;

	private bool PlayedPassWarning;

	private bool PlayedFastWarning;

	private bool PlayedArenaWarning;

	public bool DungeonOpened;

	/// <summary>
	/// Last value sent to TimeToString for each countdown, so the label strings are rebuilt only
	/// when the whole-second value changes.
	/// </summary>
	private int mLastToStringGradeSecond = -1;

	private int mLastToStringSecond = -1;

	/// <summary>
	/// Per-slot tweener objects: index 0 gets its style set, while 1 and 2 get their group id
	/// changed in SetInstanceInfo. OnInit collects them into tweeners in the same slot order as
	/// _tweens.
	/// </summary>
	public GameObject[] tweener2 = new GameObject[2];

	public GameObject[] tweener3 = new GameObject[2];

	private GameObject[][] tweeners = new GameObject[2][];

	/// <summary>
	/// Deaths still allowed: SevereTimeLimit minus the deaths so far. The label shows one less,
	/// clamped at zero, and the slider shows BuffTimes / SevereTimeLimit.
	/// </summary>
	public int BuffTimes
	{
		get;
		set;
	}

	public int SevereTimeLimit
	{
		get;
		set;
	}

	/// <summary>
	/// Rebuilds the jagged slot arrays from the inspector arrays and resets every warning flag. It
	/// also hides all damage-limit markers until SetInstanceInfo shows the ones it needs.
	/// </summary>
	public override void OnInit()
	{
		base.OnInit();
		if (this._exitInstanceBtn != null)
		{
			this._exitInstanceBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ExitInstanceBtnOnClick));
		}
		this._timeLabel.text = string.Empty;
		this.needTickSevereTime = true;
		this.PlayedPassWarning = false;
		this.PlayedFastWarning = false;
		this.DungeonOpened = false;
		this.PlayedArenaWarning = false;
		if (this._tweens == null)
		{
			this._tweens = new UIPlayTween[2][];
		}
		this._tweens[0] = this._tween2;
		this._tweens[1] = this._tween3;
		if (this.tweeners == null)
		{
			this.tweeners = new GameObject[2][];
		}
		this.tweeners[0] = this.tweener2;
		this.tweeners[1] = this.tweener3;
		if (this.ConfigEvaEntry == null)
		{
			this.ConfigEvaEntry = new DYNAMIC_INSTANCE_CONFIG.EvaEntry[2];
		}
		// Each slot gets a fresh entry, so FindStarIndex can read eva_type before any template has
		// been loaded.
		for (int i = 0; i < this.ConfigEvaEntry.Length; i++)
		{
			this.ConfigEvaEntry[i] = new DYNAMIC_INSTANCE_CONFIG.EvaEntry();
		}
		this.RealDamageRatio = 0;
		if (this._scrollbars != null)
		{
			for (int j = 0; j < this._scrollbars.Length; j++)
			{
				if (this._scrollbars[j] != null)
				{
					this._scrollbars[j].gameObject.SetActive(false);
				}
			}
		}
		if (this._scrollForegrounds != null)
		{
			for (int k = 0; k < this._scrollForegrounds.Length; k++)
			{
				if (this._scrollForegrounds[k] != null)
				{
					this._scrollForegrounds[k].gameObject.SetActive(false);
				}
			}
		}
		if (this.groupid == null)
		{
			this.groupid = new int[2];
		}
		// The first SetInstanceInfo looks for the tweener objects under this group, so it must
		// hold the warning tween's group before then.
		if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, 0, 2))
		{
			this.groupid[0] = this._tweens[0][2].tweenGroup;
		}
		if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, 1, 2))
		{
			this.groupid[1] = this._tweens[1][2].tweenGroup;
		}
	}

	/// <summary>
	/// Sets up the panel only on the first show after a hide, because DungeonOpened stays true
	/// until OnHide. PvP-style types with no countdown left, and unknown dungeon types, hide the
	/// panel instead.
	/// </summary>
	public override void OnShow()
	{
		base.OnShow();
		if (UEGlobal.GetDungeon() == null)
		{
			return;
		}
		if (!this.DungeonOpened)
		{
			switch (UEGlobal.GetDungeon().GetDungeonType())
			{
			case UEDungeon.DUNGEON_TYPE.SINGLE:
			case UEDungeon.DUNGEON_TYPE.TEAM:
				this.SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes, DlgInstanceTime.INSTANCE_TYPE.DUNGEON);
				this.DungeonOpened = true;
				// The open tween plays only while neither the death warning nor the time-limit
				// expiry has fired in this dungeon; otherwise it is only reset, so reopening the
				// panel does not replay it.
				if (UEGlobal.GetDungeon().is_dyingTween_First_Play && UEGlobal.GetDungeon().is_FastTween_First_Play)
				{
					this._OpenTween.ResetTween(true, false);
					this._OpenTween.Play(true, false);
					this.ShowDyingTimes();
					this.UpdateDamageRatio(this.RealDamageRatio);
				}
				else
				{
					this._OpenTween.ResetTween(false, false);
					this.ShowDyingTimes();
					this.UpdateDamageRatio(this.RealDamageRatio);
				}
				break;
			case UEDungeon.DUNGEON_TYPE.PVP:
				if (UEGlobal.GetDungeon().CountDownTime > 0u)
				{
					this.SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes, DlgInstanceTime.INSTANCE_TYPE.ARENA);
					this.DungeonOpened = true;
				}
				else
				{
					this.Hide();
				}
				break;
			case UEDungeon.DUNGEON_TYPE.ARENA3V3:
				if (UEGlobal.GetDungeon().CountDownTime > 0u)
				{
					this.SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes, DlgInstanceTime.INSTANCE_TYPE.ARENA3V3);
					this.DungeonOpened = true;
				}
				else
				{
					this.Hide();
				}
				break;
			case UEDungeon.DUNGEON_TYPE.BATTLE:
				if (UEGlobal.GetDungeon().CountDownTime > 0u)
				{
					this.SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes, DlgInstanceTime.INSTANCE_TYPE.BATTLE);
					this.DungeonOpened = true;
				}
				else
				{
					this.Hide();
				}
				break;
			case UEDungeon.DUNGEON_TYPE.CHAOS_WAR:
				if (UEGlobal.GetDungeon().CountDownTime > 0u)
				{
					this.SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes, DlgInstanceTime.INSTANCE_TYPE.CHAOSWAR);
					this.DungeonOpened = true;
				}
				else
				{
					this.Hide();
				}
				break;
			case UEDungeon.DUNGEON_TYPE.HOME_HOUSE:
				this.SetInstanceInfo((int)UEGlobal.GetDungeon().CurTemplID, UEGlobal.GetDungeon().CountDownTime, UEGlobal.GetDungeon().DyingTimes, DlgInstanceTime.INSTANCE_TYPE.HOME_HOUSE);
				this.DungeonOpened = true;
				break;
			default:
				this.Hide();
				break;
			}
		}
	}

	public override void OnHide()
	{
		base.OnHide();
		// Clearing mTempID lets the next SetInstanceInfo call set up the same template again,
		// since that method returns early on an unchanged id.
		this.mTempID = 0;
		this.DungeonOpened = false;
	}

	/// <summary>
	/// Runs only in NORMAL state. For a dungeon it updates the grade countdown and then the
	/// clearance countdown; for arena, battle, 3v3 and chaos war it updates the remaining match
	/// time.
	/// </summary>
	protected override void Tick()
	{
		if (UEGlobal.GetDungeon() == null)
		{
			return;
		}
		if (this.mState == DlgInstanceTime.DUNGEON_STATE.DUNGEON_SUCCESS)
		{
			return;
		}
		if (this.mState != DlgInstanceTime.DUNGEON_STATE.NORMAL)
		{
			return;
		}
		this.UsedTime = UEGlobal.GetDungeon().UsedTime;
		int num;
		switch (this.mType)
		{
		case DlgInstanceTime.INSTANCE_TYPE.DUNGEON:
		{
			num = this.FindStarIndex(DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_TIME_LIMIT);
			if (num >= 0 && num < this._tweens.Length)
			{
				// Grade time is used up. On the first pass in this dungeon the warning stops, the
				// failed tween plays, and the label and slider go to zero; the dungeon flag makes
				// later passes only reset the failed tween.
				if (this.IsGradeCounting && this.UsedTime >= this.GradeLimit)
				{
					if (UEGlobal.GetDungeon().is_FastTween_First_Play)
					{
						if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 2) && this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 1))
						{
							this._tweens[num][2].StopAll();
							this._tweens[num][1].ResetTween(true, false);
							this._tweens[num][1].Play(true, false);
						}
						if (this.CheckArrayIsValid<UILabel>(this._starvalue, num))
						{
							this._starvalue[num].text = "00:00";
						}
						if (this.CheckArrayIsValid<UISlider>(this._slider, num))
						{
							this._slider[num].value = 0f;
						}
						this.IsGradeCounting = false;
						UEGlobal.GetDungeon().is_FastTween_First_Play = false;
					}
					else if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 1))
					{
						this._tweens[num][1].ResetTween(false, false);
					}
				}
				else
				{
					// With GradeLimit 300 and _warningTime 30, the warning plays once when
					// UsedTime is in the range 270 to just under 300.
					if (this.UsedTime + (float)this._warningTime >= this.GradeLimit && !this.PlayedFastWarning)
					{
						if (this.UsedTime < this.GradeLimit)
						{
							if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 2))
							{
								this._tweens[num][2].ResetTween(true, false);
								this._tweens[num][2].Play(true, false);
							}
							this.PlayedFastWarning = true;
						}
					}
					else if (this.UsedTime >= this.GradeLimit && this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 1))
					{
						this._tweens[num][1].ResetTween(false, false);
					}
					// The cast truncates, so UsedTime 12.7 against a limit of 300 gives 287, and
					// the label refreshes once per whole second.
					int num2 = (int)(this.GradeLimit - this.UsedTime);
					if (num2 != this.gradeSecond)
					{
						this.gradeSecond = num2;
						this.UpdateGradeTime();
					}
				}
			}
			// Once the clearance time is past, Tick leaves the clearance label and slider as they
			// are.
			if (this.UsedTime >= this.LastLimit)
			{
				return;
			}
			// One-shot clearance warning, raised _warningTime seconds before LastLimit.
			if (this.UsedTime + (float)this._warningTime >= this.LastLimit && !this.PlayedPassWarning)
			{
				this._passTween[2].ResetTween(true, false);
				this._passTween[2].Play(true, false);
				this.PlayedPassWarning = true;
			}
			int num3 = (int)(this.LastLimit - this.UsedTime);
			if (num3 != this.second)
			{
				this.second = num3;
				this.UpdateSecTime();
				return;
			}
			break;
		}
		case DlgInstanceTime.INSTANCE_TYPE.ARENA:
		case DlgInstanceTime.INSTANCE_TYPE.BATTLE:
		case DlgInstanceTime.INSTANCE_TYPE.ARENA3V3:
		case DlgInstanceTime.INSTANCE_TYPE.CHAOSWAR:
			// Remaining = CountDownTime - UsedTime, truncated. For example, 180 - 171.4 = 8.6
			// gives 8, which is at most 10, so the notify tween plays once.
			this.second = (int)UEGlobal.GetDungeon().CountDownTime;
			num = (int)((float)this.second - this.UsedTime);
			if (!this.PlayedArenaWarning && num <= 10)
			{
				UEUITools.PlayTween(base.gameObject, this.pvpCntNotifyAniGroupId, true, false);
				this.PlayedArenaWarning = true;
			}
			this._arenaleftTime.text = UIUtility.TimeToString(num);
			// At zero the timer's parent is hidden and the state becomes DUNGEON_SUCCESS, which
			// makes every later Tick return at once.
			if (num <= 0)
			{
				this._arenaleftTime.transform.parent.gameObject.SetActive(false);
				this.mState = DlgInstanceTime.DUNGEON_STATE.DUNGEON_SUCCESS;
				return;
			}
			break;
		}
	}

	/// <summary>
	/// Finds the time-limit slot again and writes the label and the remaining fraction. For
	/// example, GradeLimit 300 and UsedTime 75 give 0.75. The zero check avoids a division by zero.
	/// </summary>
	private void UpdateGradeTime()
	{
		if (this.mLastToStringGradeSecond != this.gradeSecond)
		{
			int num = this.FindStarIndex(DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_TIME_LIMIT);
			if (num < 0 || num >= this._tweens.Length)
			{
				return;
			}
			this.mLastToStringGradeSecond = this.gradeSecond;
			string text = UIUtility.TimeToString(this.gradeSecond);
			if (this.CheckArrayIsValid<UILabel>(this._starvalue, num))
			{
				this._starvalue[num].text = text;
			}
			if (this.CheckArrayIsValid<UISlider>(this._slider, num) && this.GradeLimit != 0f)
			{
				this._slider[num].value = (this.GradeLimit - this.UsedTime) / this.GradeLimit;
			}
		}
	}

	/// <summary>
	/// Writes the clearance label and slider. For example, LastLimit 600 and UsedTime 150 give
	/// 0.75; at or past the limit the slider is held at 0.
	/// </summary>
	private void UpdateSecTime()
	{
		if (this.mLastToStringSecond != this.second)
		{
			this.mLastToStringSecond = this.second;
			this._timeLabel.text = UIUtility.TimeToString(this.second);
			if (this.LastLimit - this.UsedTime <= 0f)
			{
				this._clearanceSlider.value = 0f;
			}
			else
			{
				this._clearanceSlider.value = (this.LastLimit - this.UsedTime) / this.LastLimit;
			}
		}
	}

	/// <summary>
	/// Loads the template's goals into the slots and sets which timers and buttons are visible. It
	/// also stops and rewinds every warning and failure tween. A null template hides the panel.
	/// </summary>
	public void SetInstanceInfo(int tempID, uint period, uint curDyingTime, DlgInstanceTime.INSTANCE_TYPE instType)
	{
		// Reset before the same-template check, so even a repeated call re-arms the time-limit
		// warning.
		this.PlayedFastWarning = false;
		if (tempID == this.mTempID)
		{
			return;
		}
		DYNAMIC_INSTANCE_CONFIG dungeonConfig = UEDataUtil.GetDungeonConfig((uint)tempID);
		// All damage-limit markers are hidden first; only the slot holding a damage goal turns its
		// own marker back on.
		if (this._scrollbars != null)
		{
			for (int i = 0; i < this._scrollbars.Length; i++)
			{
				if (this._scrollbars[i] != null)
				{
					this._scrollbars[i].gameObject.SetActive(false);
				}
			}
		}
		if (this._scrollForegrounds != null)
		{
			for (int j = 0; j < this._scrollForegrounds.Length; j++)
			{
				if (this._scrollForegrounds[j] != null)
				{
					this._scrollForegrounds[j].gameObject.SetActive(false);
				}
			}
		}
		if (dungeonConfig != null)
		{
			for (int k = 0; k < dungeonConfig.eva_entry.Length; k++)
			{
				this.ConfigEvaEntry[k].eva_type = dungeonConfig.eva_entry[k].eva_type;
				this.ConfigEvaEntry[k].eva_param = dungeonConfig.eva_entry[k].eva_param;
				switch ((DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType)dungeonConfig.eva_entry[k].eva_type)
				{
				// Death-count slot: the first tweener's warning group plays once. The other two
				// are moved to newid and forced to their end state, so the warning tween no longer
				// drives them.
				case DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_DYING_TIMES:
				{
					if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, k, 2))
					{
						if (this.CheckCrossArrayIsValid<GameObject>(this.tweeners, k, 0))
						{
							this.SetTargetTweenerToStyle(this.tweeners[k][0], this._tweens[k][2].tweenGroup, UITweener.Style.Once);
						}
						if (this.CheckCrossArrayIsValid<GameObject>(this.tweeners, k, 1))
						{
							this.ChangeGOTweenerGroupID(this.tweeners[k][1], this.groupid[k], newid, false);
						}
						if (this.CheckCrossArrayIsValid<GameObject>(this.tweeners, k, 2))
						{
							this.ChangeGOTweenerGroupID(this.tweeners[k][2], this.groupid[k], newid, false);
						}
						this.groupid[k] = newid;
					}
					this.SevereTimeLimit = dungeonConfig.eva_entry[k].eva_param;
					// For example, an allowance of 3 with 1 death gives BuffTimes 2, a label value
					// of 1 and a slider at 2/3.
					this.BuffTimes = this.SevereTimeLimit - (int)curDyingTime;
					this.needTickSevereTime = true;
					if (this.CheckArrayIsValid<UILabel>(this._starname, k))
					{
						this._starname[k].text = UEGlobal.GetString("STAR_DYINGLIMIT");
					}
					if (this.CheckArrayIsValid<UILabel>(this._starvalue, k))
					{
						this._starvalue[k].text = string.Format(UEGlobal.GetString("SEVERE_TIME"), Mathf.Max(this.BuffTimes - 1, 0));
					}
					if (this.CheckArrayIsValid<UISlider>(this._slider, k))
					{
						this._slider[k].value = ((this.SevereTimeLimit != 0) ? ((float)this.BuffTimes / (float)this.SevereTimeLimit) : 0f);
					}
					break;
				}
				case DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_HURT:
				{
					if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, k, 2))
					{
						if (this.CheckCrossArrayIsValid<GameObject>(this.tweeners, k, 0))
						{
							this.SetTargetTweenerToStyle(this.tweeners[k][0], this._tweens[k][2].tweenGroup, UITweener.Style.Once);
						}
						if (this.CheckCrossArrayIsValid<GameObject>(this.tweeners, k, 1))
						{
							this.ChangeGOTweenerGroupID(this.tweeners[k][1], this.groupid[k], newid, false);
						}
						if (this.CheckCrossArrayIsValid<GameObject>(this.tweeners, k, 2))
						{
							this.ChangeGOTweenerGroupID(this.tweeners[k][2], this.groupid[k], newid, false);
						}
						this.groupid[k] = newid;
					}
					// Damage slot: the bar starts at 0. The scrollbar marks the limit as a
					// fraction, so 60 becomes 0.6. Its sprite is drawn two depth levels above the
					// slider's foreground, or at 12 when the slider has none.
					this.DamageRatioLimit = dungeonConfig.eva_entry[k].eva_param;
					if (UEGlobal.GetDungeon() != null)
					{
						this.RealDamageRatio = UEGlobal.GetDungeon().RealDamageRatio;
					}
					else
					{
						this.RealDamageRatio = 0;
					}
					this.preDamageRatio = this.RealDamageRatio;
					if (this.CheckArrayIsValid<UILabel>(this._starname, k))
					{
						this._starname[k].text = UEGlobal.GetString("STAR_DAMAGERATIO");
					}
					if (this.CheckArrayIsValid<UILabel>(this._starvalue, k))
					{
						this._starvalue[k].text = string.Format(UEGlobal.GetString("DAMAGE_RATIO"), this.RealDamageRatio);
					}
					int depth = 10;
					if (this.CheckArrayIsValid<UISlider>(this._slider, k))
					{
						this._slider[k].value = 0f;
						if (this._slider[k].foregroundWidget != null)
						{
							depth = this._slider[k].foregroundWidget.depth;
						}
					}
					if (this.CheckArrayIsValid<UIScrollBar>(this._scrollbars, k))
					{
						this._scrollbars[k].gameObject.SetActive(true);
						this._scrollbars[k].value = (float)this.DamageRatioLimit / 100f;
					}
					if (this.CheckArrayIsValid<UISprite>(this._scrollForegrounds, k))
					{
						this._scrollForegrounds[k].gameObject.SetActive(true);
						this._scrollForegrounds[k].depth = depth + 2;
					}
					break;
				}
				// Time-limit slot: the first tweener's warning group loops. The other two are
				// moved back into the warning group and ping-pong, so the warning tween drives all
				// three.
				case DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_TIME_LIMIT:
				{
					if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, k, 2))
					{
						if (this.CheckCrossArrayIsValid<GameObject>(this.tweeners, k, 0))
						{
							this.SetTargetTweenerToStyle(this.tweeners[k][0], this._tweens[k][2].tweenGroup, UITweener.Style.Loop);
						}
						if (this.CheckCrossArrayIsValid<GameObject>(this.tweeners, k, 1))
						{
							this.ChangeGOTweenerGroupID(this.tweeners[k][1], this.groupid[k], this._tweens[k][2].tweenGroup, false);
							this.SetTargetTweenerToStyle(this.tweeners[k][1], this._tweens[k][2].tweenGroup, UITweener.Style.PingPong);
						}
						if (this.CheckCrossArrayIsValid<GameObject>(this.tweeners, k, 2))
						{
							this.ChangeGOTweenerGroupID(this.tweeners[k][2], this.groupid[k], this._tweens[k][2].tweenGroup, false);
							this.SetTargetTweenerToStyle(this.tweeners[k][2], this._tweens[k][2].tweenGroup, UITweener.Style.PingPong);
						}
						this.groupid[k] = this._tweens[k][2].tweenGroup;
					}
					this.GradeLimit = dungeonConfig.eva_entry[k].eva_param;
					this.IsGradeCounting = true;
					if (this.CheckArrayIsValid<UILabel>(this._starname, k))
					{
						this._starname[k].text = UEGlobal.GetString("STAR_TIMELIMIT");
					}
					break;
				}
				}
			}
			this.LastLimit = dungeonConfig.last_seconds;
			this.mType = instType;
			this.mState = DlgInstanceTime.DUNGEON_STATE.NORMAL;
			this.second = (int)period;
			this.gradeSecond = 0;
			if (this.mType == DlgInstanceTime.INSTANCE_TYPE.DUNGEON)
			{
				this._dungeonGrade.SetActive(true);
				// When both entries have a zero parameter there is no goal to show, so both grade
				// sliders are hidden.
				if (dungeonConfig.eva_entry[0].eva_param == 0 && dungeonConfig.eva_entry[1].eva_param == 0)
				{
					if (this.CheckArrayIsValid<UISlider>(this._slider, 0))
					{
						this._slider[0].gameObject.SetActive(false);
					}
					if (this.CheckArrayIsValid<UISlider>(this._slider, 1))
					{
						this._slider[1].gameObject.SetActive(false);
					}
				}
				else
				{
					if (this.CheckArrayIsValid<UISlider>(this._slider, 0))
					{
						this._slider[0].gameObject.SetActive(true);
					}
					if (this.CheckArrayIsValid<UISlider>(this._slider, 1))
					{
						this._slider[1].gameObject.SetActive(true);
					}
				}
			}
			else
			{
				this._dungeonGrade.SetActive(false);
			}
			UEUITools.ResetTween(base.gameObject, this.pvpCntNotifyAniGroupId, true, false);
			UEUITools.ResetTween(base.gameObject, this.pvpCntResetAniGroupId, true, false);
			// The id is recorded only after a template was found, so a failed lookup is retried on
			// the next call.
			this.mTempID = tempID;
			// Arena and 3v3 hide the exit button, chaos war hides it too, and battle shows it; all
			// three show the match timer. Other types hide the match timer and show the exit
			// button.
			if (this.mType == DlgInstanceTime.INSTANCE_TYPE.ARENA || this.mType == DlgInstanceTime.INSTANCE_TYPE.ARENA3V3)
			{
				this._arenaleftTime.transform.parent.gameObject.SetActive(true);
				this._exitInstanceBtn.Show(false);
				UEUITools.PlayTween(base.gameObject, 1, true, false);
				this.PlayedArenaWarning = false;
			}
			else if (this.mType == DlgInstanceTime.INSTANCE_TYPE.BATTLE)
			{
				this._arenaleftTime.transform.parent.gameObject.SetActive(true);
				this._exitInstanceBtn.Show(true);
			}
			else if (this.mType == DlgInstanceTime.INSTANCE_TYPE.CHAOSWAR)
			{
				this._arenaleftTime.transform.parent.gameObject.SetActive(true);
				this._exitInstanceBtn.Show(false);
			}
			else
			{
				this._arenaleftTime.transform.parent.gameObject.SetActive(false);
				this._exitInstanceBtn.Show(true);
			}
			this._passTween[1].StopAll();
			this._passTween[2].StopAll();
			this._passTween[1].ResetTween(true, true);
			this._passTween[2].ResetTween(false, true);
			// Every slot's failed and warning tweens are stopped and rewound, so effects from a
			// previous instance do not carry over.
			if (this._tweens != null)
			{
				for (int l = 0; l < this._tweens.GetLength(0); l++)
				{
					if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, l, 1))
					{
						this._tweens[l][1].StopAll();
						this._tweens[l][1].ResetTween(true, true);
					}
					if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, l, 2))
					{
						this._tweens[l][2].StopAll();
						this._tweens[l][2].ResetTween(false, true);
					}
				}
				return;
			}
		}
		else
		{
			this.Hide();
		}
	}

	/// <summary>
	/// Counts one death while the allowance is still being tracked. It also raises the dungeon's
	/// DyingTimes, so a later set-up derives the same BuffTimes.
	/// </summary>
	public void DyingTimeInc()
	{
		if (UEGlobal.GetDungeon() == null)
		{
			return;
		}
		if (!this.needTickSevereTime)
		{
			return;
		}
		this.BuffTimes--;
		UEGlobal.GetDungeon().DyingTimes += 1u;
		this.ShowDyingTimes();
	}

	/// <summary>
	/// Refreshes the death slot. The warning plays when BuffTimes equals _dyingWaringTime. When the
	/// allowance is used up, the first time in this dungeon plays the failed tween and stops
	/// tracking; later calls only stop and rewind the tweens.
	/// </summary>
	public void ShowDyingTimes()
	{
		if (UEGlobal.GetDungeon() == null)
		{
			return;
		}
		int num = this.FindStarIndex(DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_DYING_TIMES);
		if (num < 0 || num >= this._tweens.Length)
		{
			return;
		}
		if (this.CheckArrayIsValid<UILabel>(this._starvalue, num))
		{
			this._starvalue[num].text = string.Format(UEGlobal.GetString("SEVERE_TIME"), Mathf.Max(this.BuffTimes - 1, 0));
		}
		if (this.CheckArrayIsValid<UISlider>(this._slider, num))
		{
			this._slider[num].value = ((this.SevereTimeLimit != 0) ? ((float)this.BuffTimes / (float)this.SevereTimeLimit) : 0f);
		}
		if (this.BuffTimes > 0)
		{
			if (this.BuffTimes == this._dyingWaringTime)
			{
				this._OpenTween.ResetTween(false, false);
				this._OpenTween.StopAll();
				if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 2))
				{
					this._tweens[num][2].ResetTween(true, false);
					this._tweens[num][2].Play(true, false);
					return;
				}
			}
		}
		else if (UEGlobal.GetDungeon().is_dyingTween_First_Play)
		{
			if (this.CheckArrayIsValid<UISlider>(this._slider, num))
			{
				this._slider[num].value = 0f;
			}
			if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 1))
			{
				this._tweens[num][1].ResetTween(true, false);
				this._tweens[num][1].Play(true, false);
			}
			if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 2))
			{
				this._tweens[num][2].StopAll();
			}
			this.needTickSevereTime = false;
			// Clearing this dungeon flag also stops OnShow from replaying the open tween.
			UEGlobal.GetDungeon().is_dyingTween_First_Play = false;
		}
		else
		{
			if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 1))
			{
				this._tweens[num][1].StopAll();
				this._tweens[num][1].ResetTween(false, false);
			}
			if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 2))
			{
				this._tweens[num][2].StopAll();
			}
		}
	}

	public void FastTimeout()
	{
	}

	/// <summary>
	/// Asks for confirmation before leaving, with a different message for battle and home
	/// instances. A home instance cannot be left while the host player is in a hug binding, and
	/// nothing happens when there is no host player.
	/// </summary>
	public void ExitInstanceBtnOnClick()
	{
		if (this.mType == DlgInstanceTime.INSTANCE_TYPE.BATTLE)
		{
			UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("BATTLE_EXIT_TIP"), UEGlobal.GetString("EXIT_DUNGEON_TITLE"), new DlgMsgBox.DelegateMsgBox(this.RealExitInstanceOnClick), null, null, null, false, false, false);
			return;
		}
		if (this.mType == DlgInstanceTime.INSTANCE_TYPE.HOME_HOUSE)
		{
			UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
			if (hostPlayer != null)
			{
				if (hostPlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG || hostPlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
				{
					UEGlobal.ShowNotify(UEGlobal.GetString("HOME_CANNOT_LEAVE_BIND"), DlgTipMan.MessageType.ERROR, false);
					return;
				}
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("HOME_EXIT_DES"), string.Empty, new DlgMsgBox.DelegateMsgBox(this.RealExitInstanceOnClick), null, null, null, false, false, false);
			}
		}
		else
		{
			UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("EXIT_DUNGEON_DES"), UEGlobal.GetString("EXIT_DUNGEON_TITLE"), new DlgMsgBox.DelegateMsgBox(this.RealExitInstanceOnClick), null, null, null, false, false, false);
		}
	}

	/// <summary>
	/// Only the OK button sends the leave command and closes the result dialog; any other button
	/// does nothing.
	/// </summary>
	private void RealExitInstanceOnClick(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
	{
		if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
		{
			UEC2SCmd.CmdLeaveInstance();
			UEGlobal.GetUIMan().CloseDialog<DlgInstanceResult>();
		}
	}

	/// <summary>
	/// Returns the first slot whose stored type matches, or -1. Callers also check the result
	/// against _tweens.Length before using it.
	/// </summary>
	private int FindStarIndex(DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType inputtype)
	{
		if (this.ConfigEvaEntry == null)
		{
			return -1;
		}
		if (this.ConfigEvaEntry.Length == 0)
		{
			return -1;
		}
		for (int i = 0; i < this.ConfigEvaEntry.Length; i++)
		{
			if (this.ConfigEvaEntry[i].eva_type == (int)inputtype)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Plays the earned tween for each goal met. The damage star needs a ratio at or above the
	/// limit, and the time star needs UsedTime at or below GradeLimit, so finishing exactly on the
	/// limit still counts.
	/// </summary>
	public void ShowResult()
	{
		for (int i = 0; i < this.ConfigEvaEntry.Length; i++)
		{
			switch ((DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType)this.ConfigEvaEntry[i].eva_type)
			{
			case DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_DYING_TIMES:
				// The death star counts as earned while BuffTimes stays above zero.
				if (this.BuffTimes > 0 && this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, i, 0))
				{
					this._tweens[i][0].ResetTween(true, false);
					this._tweens[i][0].Play(true, false);
				}
				break;
			case DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_HURT:
				if (this.RealDamageRatio >= this.DamageRatioLimit && this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, i, 0))
				{
					this._tweens[i][0].ResetTween(true, false);
					this._tweens[i][0].Play(true, false);
				}
				break;
			case DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_TIME_LIMIT:
				if (this.UsedTime <= this.GradeLimit && this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, i, 0))
				{
					this._tweens[i][0].ResetTween(true, false);
					this._tweens[i][0].Play(true, false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Sets the bar to newratio / 100, so 45 gives 0.45. With a limit of 60, dropping from 65 to 55
	/// plays the lost tween. Staying below the limit only rewinds it, and reaching the limit stops
	/// it.
	/// </summary>
	public void UpdateDamageRatio(int newratio)
	{
		int num = this.FindStarIndex(DYNAMIC_INSTANCE_CONFIG.InstanceStarEvaType.INSTANCE_STAR_EVA_HURT);
		if (num < 0 || num >= this._tweens.Length)
		{
			return;
		}
		this.preDamageRatio = this.RealDamageRatio;
		this.RealDamageRatio = newratio;
		if (this.CheckArrayIsValid<UISlider>(this._slider, num))
		{
			this._slider[num].value = (float)newratio / 100f;
		}
		if (this.CheckArrayIsValid<UILabel>(this._starvalue, num))
		{
			this._starvalue[num].text = string.Format(UEGlobal.GetString("DAMAGE_RATIO"), newratio);
		}
		if (this.RealDamageRatio < this.DamageRatioLimit)
		{
			if (this.preDamageRatio >= this.DamageRatioLimit)
			{
				if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 1))
				{
					this._tweens[num][1].ResetTween(true, false);
					this._tweens[num][1].Play(true, false);
				}
			}
			else if (this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 1))
			{
				this._tweens[num][1].ResetTween(false, false);
			}
		}
		else if (this.RealDamageRatio >= this.DamageRatioLimit && this.CheckCrossArrayIsValid<UIPlayTween>(this._tweens, num, 1))
		{
			this._tweens[num][1].StopAll();
			this._tweens[num][1].ResetTween(true, false);
		}
	}

	/// <summary>
	/// Searches inactive children as well and changes the style only of tweeners in the given
	/// group.
	/// </summary>
	private void SetTargetTweenerToStyle(GameObject go, int groupid, UITweener.Style style)
	{
		if (go == null)
		{
			return;
		}
		UITweener[] componentsInChildren = go.GetComponentsInChildren<UITweener>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		if (componentsInChildren.Length == 0)
		{
			return;
		}
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].tweenGroup == groupid)
			{
				componentsInChildren[i].style = style;
			}
		}
	}

	/// <summary>
	/// True only when both indices are in range and neither the inner array nor the element is
	/// null.
	/// </summary>
	private bool CheckCrossArrayIsValid<T>(T[][] inputarray, int index1, int index2)
	{
		return inputarray != null && (index1 >= 0 && inputarray.Length > index1) && inputarray[index1] != null && (index2 >= 0 && inputarray[index1].Length > index2) && inputarray[index1][index2] != null;
	}

	private bool CheckArrayIsValid<T>(T[] inputarray, int index)
	{
		return inputarray != null && index >= 0 && inputarray.Length > index && inputarray[index] != null;
	}

	/// <summary>
	/// Renames only the tweeners whose group is oldid, but moves every tweener under the object to
	/// its start or end state, whatever its group.
	/// </summary>
	private void ChangeGOTweenerGroupID(GameObject go, int oldid, int newid, bool isbegin)
	{
		if (go == null)
		{
			return;
		}
		UITweener[] componentsInChildren = go.GetComponentsInChildren<UITweener>(true);
		if (componentsInChildren == null)
		{
			return;
		}
		if (componentsInChildren.Length == 0)
		{
			return;
		}
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].tweenGroup == oldid)
			{
				componentsInChildren[i].tweenGroup = newid;
			}
			if (isbegin)
			{
				componentsInChildren[i].ForceResetToBeginning(true, true);
			}
			else
			{
				componentsInChildren[i].ForceResetToEnd();
			}
		}
	}

	/// <summary>
	/// DUNGEON_SUCCESS is set when a match countdown reaches zero, and from then on Tick does
	/// nothing until SetInstanceInfo sets NORMAL again.
	/// </summary>
	public enum DUNGEON_STATE
	{
		NORMAL,
		DUNGEON_SUCCESS
	}

	public enum INSTANCE_TYPE
	{
		DUNGEON,
		ARENA,
		INVADER,
		LEAGUE_WAR,
		BATTLE,
		ARENA3V3,
		CHAOSWAR,
		HOME_HOUSE
	}
}
