/*
 * SetData fills the page from one what's-new row: title, text, two pictures loaded from Resources
 * by path, and up to five buttons. A button is visible only when its link id is above 0, and its
 * click delegate from OnButton hands that id to the link manager with an empty string argument.
 * The panel is initialised on demand, so SetData works right after the dialog is opened.
 */
using UnityEngine;

/// <summary>
/// A what's-new page with 2 pictures: the title, the text and up to five buttons, each opening
/// the screen its link operation names.
/// </summary>
public class DlgWhatsNew2 : DlgPanel
{
    public UILabel TitleLabel;
    public UILabel DescLabel;
    public UITexture Picture1;
    public UITexture Picture2;
    public DlgButton[] Buttons = new DlgButton[5];
    public UILabel[] ButtonLabels = new UILabel[5];

    private int[] mLinks = new int[5];

    public void SetData(UIDataWhatsNew row)
    {
        if (!mIsInited)
        {
            Init();
        }
        if (TitleLabel != null)
        {
            TitleLabel.text = row.descTitle;
        }
        if (DescLabel != null)
        {
            DescLabel.text = row.desc;
        }
        SetPicture(Picture1, row.Texture1);
        SetPicture(Picture2, row.Texture2);
        mLinks = new int[] { row.button1, row.button2, row.button3, row.button4, row.button5 };
        string[] texts = new string[] { row.buttonText1, row.buttonText2, row.buttonText3, row.buttonText4, row.buttonText5 };
        for (int i = 0; Buttons != null && i < Buttons.Length && i < mLinks.Length; i++)
        {
            if (Buttons[i] == null)
            {
                continue;
            }
            // A link id of 0 or less hides the button, but its label text is still written.
            Buttons[i].Show(mLinks[i] > 0);
            Buttons[i].SetOnClickCallback(OnButton(i));
            if (ButtonLabels != null && i < ButtonLabels.Length && ButtonLabels[i] != null)
            {
                ButtonLabels[i].text = texts[i];
            }
        }
    }

    static void SetPicture(UITexture texture, string path)
    {
        if (texture != null && !string.IsNullOrEmpty(path))
        {
            texture.mainTexture = Resources.Load<Texture>(path);
        }
    }

    DlgButton.ButtonDelegate OnButton(int index)
    {
        // The delegate reads mLinks at click time, not when it is made, so it follows whichever
        // row was set last.
        return delegate
        {
            if (UEGlobal.GetLinkOperateMan() != null && mLinks[index] > 0)
            {
                UEGlobal.GetLinkOperateMan().LinkOperate(mLinks[index], string.Empty);
            }
        };
    }
}
