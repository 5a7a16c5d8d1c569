/*
 * Sorts a scene's grass objects into two lists at load time and passes skill-effect events to
 * them. Combine-type grass is handed as a list to the combine manager with each event, while
 * animated grass gets each event one object at a time. Update only drives the combine manager.
 */
using BelraVex;

public class UEScnGrassMan
{
	protected UEScnGrassCombineMan _GrassCombineMan;

	protected System.Collections.Generic.List<UEScnGrass> _LstScnAnimGrass = new System.Collections.Generic.List<UEScnGrass> ();

	protected System.Collections.Generic.List<UEScnGrass> _LstScnCombineGrass = new System.Collections.Generic.List<UEScnGrass> ();

	public UEScnGrassMan ()
	{
		_GrassCombineMan = new UEScnGrassCombineMan ();
	}

	public void Update ()
	{
		_GrassCombineMan.Update ();
	}

	public void OnEvent (UEScnSkillAffectedObjParam param)
	{
		// The combine list goes along with every event, so the manager sees whatever Load last
		// filled.
		_GrassCombineMan.OnEvent (param, _LstScnCombineGrass);
		AniObjOnEvent (param);
	}

	void AniObjOnEvent (UEScnSkillAffectedObjParam param)
	{
		for (int i = 0; i < _LstScnAnimGrass.Count; ++i) {
			_LstScnAnimGrass [i].OnEvent (param);
		}
	}

	public void Load (System.Collections.Generic.Dictionary<uint, UEScnObject> dic)
	{
		if (dic == null) {
			return;
		}
		var enumerator = dic.GetEnumerator ();
		while (enumerator.MoveNext()) {
			var grass = enumerator.Current.Value as UEScnGrass;
			if (null == grass) {
				continue;
			}
			// The type checks run in order, so each object lands in at most one list, and grass of
			// neither type is skipped.
			if (grass.IsGrassType<UEScnSkillAffectedGrass> ()) {
				_LstScnCombineGrass.Add (grass);
			} else if (grass.IsGrassType<UEScnSkillAffectedPlayAniObj> ()) {
				_LstScnAnimGrass.Add (grass);
			}
		}
	}

	public void Unload ()
	{
		_GrassCombineMan.UnLoad ();
		_LstScnAnimGrass.Clear ();
		_LstScnCombineGrass.Clear ();
	}
}
