/*
 * Lists where the host home's livability points come from and shows the total. GetHomePointList
 * rebuilds infos in a fixed order (indoor template, landmark template, comfort deduction, suits,
 * purchased furniture), adding only entries with a positive amount. The scroll view is then sized
 * to that list, and each cell is filled by OnCreateFurnitureCallBack from the matching entry. The
 * total label reads GetHostHomeLivable directly rather than summing the rows.
 */
using USpeedUI;
using USpeedUI.UWidgets;
using System.Collections.Generic;
using System;

public class DlgHomePoint : DlgPanel
{
	public DlgScrollView view;
	public UILabel TotalNumLabel;
	/// <summary>
	/// Rebuilt on every OnInit; each entry becomes one row, in list order.
	/// </summary>
	private List<HomePointData> infos = new List<HomePointData>();

	/// <summary>
	/// One row: display name, secondary text (category, suit usage or style) and signed points.
	/// </summary>
	private class HomePointData
	{
		public string name;
		public string type;
		public int value;
		public HomePointData(string inputname, string inputType, int inputvale)
		{
			this.name = inputname;
			this.type = inputType;
			this.value = inputvale;
		}
	}

	public DlgHomePoint()
	{
	}
	public override void OnInit()
	{
		base.OnInit();
		if (this.view == null)
		{
			return;
		}

		GetHomePointList();

		// With an empty list the view is neither shown nor initialised, but the total label is
		// still filled.
		if ((this.infos != null) && this.infos.Count > 0)
		{
			this.view.Show();
			this.view.Init(this.infos.Count,
				new DlgGridViewBase.DelegateCellEvent(this.OnCreateFurnitureCallBack),
				null);
			this.view.UpdateView(-1);
		}

		if (TotalNumLabel != null)
		{
			UEHomeLandMan home_man = UEGlobal.GetHomelandMan();
			if (home_man != null)
			{
				int livable = (int)home_man.GetHostHomeLivable();
				TotalNumLabel.text = livable.ToString();
			}
		}
	}
	/// <summary>
	/// The index guard keeps a cell requested past the list's end from reading infos; such a cell
	/// keeps its previous text.
	/// </summary>
	private void OnCreateFurnitureCallBack(DlgGridCell cell, int index)
	{
		DlgHomePointCell cellInfo = cell as DlgHomePointCell;
		if (cellInfo != null && this.infos != null && index < this.infos.Count)
		{
			cellInfo.SetNameAndValue(this.infos[index].name,this.infos[index].type,this.infos[index].value);
		}
	}

	private void GetHomePointList()
	{
		UEHomeFurnitureMan furnitureMan = UEGlobal.GetFurnitureMan();
		UEHomeLandMan homelandMan = UEGlobal.GetHomelandMan();
		UEHomeSuitMan suitMan = UEGlobal.GetHomeSuitMan();

		this.infos.Clear();
		// Any missing manager, or a host without both a home and a landmark, leaves the list
		// empty; the latter also shows an error notice.
		if (furnitureMan == null || homelandMan == null || suitMan == null)
		{
			return;
		}

		if (!(homelandMan.IsHostHaveHome() && homelandMan.IsHostHaveLandMark()))
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("HOME_NO_INDOOR_OR_LANDMARK"), DlgTipMan.MessageType.ERROR, false);
			return;
		}

		#region outputdata
		INDOOR_CONFIG  indoorTemplate = homelandMan.GetHostInDoorTemplate();
		HOME_CONFIG    landmarkTemplate = homelandMan.GetHostLandMarkTemplate();
		HOME_COMFORT_CONFIG.ComfortConfig comfortTemplate = homelandMan.GetComfortInfo();

		List<UEHomeSuitMan.HomeSuitShowInfo> curSuitShowInfo = suitMan.GetHomelivableShowList();
		List<uint> furnitureTids = furnitureMan.GetHaveBuyFurnitureTid();
		#endregion

		//draw
		#region inDoorInfo
		if (indoorTemplate != null && indoorTemplate.livable_point > 0)
		{
			HomePointData info = new HomePointData(UEGlobal.GetString("HOME_TYPE_"+indoorTemplate.home_type), UEGlobal.GetString("HOME_LIVABLE_TYPE_INDOOR"), indoorTemplate.livable_point);
			this.infos.Add(info);
		}
		#endregion

		#region landMarkInfo
		if (landmarkTemplate != null && landmarkTemplate.livable_point > 0)
		{
			HomePointData info = new HomePointData(UEGlobal.GetDataMan().GetTextByID((uint)landmarkTemplate.house_id_name), UEGlobal.GetString("HOME_LIVABLE_TYPE_LANDMARK"), landmarkTemplate.livable_point);
			this.infos.Add(info);
		}
		#endregion

		#region  comfortInfo
		if (comfortTemplate != null)
		{
			float allLivablePoint = homelandMan.GetHostHomeLivable();
			if (UEGlobal.GetDataMan() != null)
			{
				string name = UEGlobal.GetDataMan().GetTextByID((uint)comfortTemplate.name);
				// Division happens before multiplication: total / coefficient * (1 - coefficient).
				// Example: total 100, coefficient 0.8 gives 125 * 0.2 = 25, shown as -25. Ceiling
				// rounds a fractional deduction up, so 24.2 becomes 25. With a positive total, a
				// coefficient of 1 or more yields 0 or less and adds no row.
				float coeffPoint = allLivablePoint / comfortTemplate.coefficient * (1 - comfortTemplate.coefficient);
				int result = (int)Math.Ceiling(coeffPoint);
				if (coeffPoint > 0)
				{
					// The deduction is stored negative so the cell prints it without a plus sign.
					HomePointData info = new HomePointData(name, string.Empty, -result);
					this.infos.Add(info);
				}
			}
		}
		#endregion

		#region suitPointInfo
		if (curSuitShowInfo != null)
		{
			for (int i = 0; i < curSuitShowInfo.Count;i++)
			{
				UEHomeSuitMan.HomeSuitShowInfo suitInfo_t = curSuitShowInfo[i];
				if (suitInfo_t.livableNum > 0)
				{
					// The second column shows usage as current/all, e.g. 2/5.
					HomePointData info = new HomePointData(suitInfo_t.SuitName, (suitInfo_t.currentUsingCount + "/" + suitInfo_t.AllCount), suitInfo_t.livableNum);
					this.infos.Add(info);
				}
			}
		}
		#endregion

		#region furniturePointInfo
		if (furnitureTids != null)
		{
			for (int i = 0; i < furnitureTids.Count; i++)
			{
				DATA_TYPE dataType;
				// Each purchased template id is looked up as a furniture config; ids that are not
				// one, or that give no livability, are skipped.
				FURNITURE_CONFIG fturn_conf = UEGlobal.GetDataMan().GetData(furnitureTids[i], ID_SPACE.ID_SPACE_CONFIG, out dataType) as FURNITURE_CONFIG;
				if (fturn_conf != null && fturn_conf.livable_value > 0)
				{
					HomePointData info = new HomePointData(fturn_conf.name, suitMan.GetSuitStyleNameByFurnitureId(furnitureTids[i]), fturn_conf.livable_value);
					this.infos.Add(info);
				}
			}
		}

		#endregion
	}

}
