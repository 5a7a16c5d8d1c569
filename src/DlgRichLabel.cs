using UnityEngine;

// A label whose text shows emoticons: the sprites of its atlas named in the text
public class DlgRichLabel : MonoBehaviour
{
    public UIAtlas atlas;
}
