/*
 * Declares an empty notice dialog and a plain record of notice text fields.
 */
using UnityEngine;

public class DlgLineNotice : DlgPanel 
{

}

public class LineNoticeData
{
    public string category;
    public string data;
    public string title;
    public string displayType;
    public string displayLink;
    public string contents;
}
