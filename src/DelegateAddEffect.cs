// Called once a UI effect asked for with UEGlobal.AddUIEffect exists (or was refused), with it
public delegate void DelegateAddEffect(UIEffect effect);
