/*
 * Gives ApplicationListener subclasses lazy, cached access to the required Text component on the
 * same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class BaseMultiText : ApplicationListener
{
    private Text mText;
    protected Text textComp
    {
        get
        {
            if(mText == null)
            {
                mText = GetComponent<Text>();
            }
            return mText;
        }
    }
}
