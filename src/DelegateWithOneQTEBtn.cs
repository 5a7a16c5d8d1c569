// Called when a QTE button is pressed (DlgQTEBtn), with that button
public delegate void DelegateWithOneQTEBtn(DlgQTEBtn btn);
