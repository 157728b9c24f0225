/*
 * NGUI label whose text setter decorates each new value at play time. Literal backslash-n
 * sequences become newlines, and the text is cut to maxCharactersAllowed. Then fixed, global-value
 * and localized affixes are added, along with an optional digit delimiter. In the editor only the
 * newline step runs.
 */
using UnityEngine;

public class cUILabel : UILabel
{
    public string prefix;
    public string sufix;
    public string prefixFromGlobalValues;
    public string sufixFromGlobalValues;
    public string locPrefixFromGlobalValues;
    public string locSufixFromGlobalValues;
    public bool addDelimiter;

    public int maxCharactersAllowed;

    public override string text
    {
        get
        {
            return mText;
        }
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                if (!string.IsNullOrEmpty(mText)) 
                    mText = "";
                
                mChanged = true;
            }
            else if (mText != value)
            {
                // Reached when value differs from the stored, already decorated text, so setting
                // the same raw value again on a label with affixes rebuilds it.
                mText = value.Replace("\\n", "\n");
                
                if (Application.isPlaying)
                {
                    if (maxCharactersAllowed > 0)
                    {
                        // For example, maxCharactersAllowed 5 with "Hello World" gives "Hello..";
                        // the two dots come on top of the limit.
                        int cutCount = Mathf.Clamp(maxCharactersAllowed, 0, mText.Length);

                        if (mText.Length > maxCharactersAllowed)
                            mText = mText.Substring(0, cutCount) + "..";
                    }

                    // Each later prefix wraps the earlier result, so the final order is localized
                    // prefix, global prefix, prefix, text, suffix, global suffix, localized
                    // suffix. The delimiter then runs over the whole string.
                    if (prefix.notNullOrEmpty())
                        mText = prefix + mText;
                    
                    if (sufix.notNullOrEmpty())
                        mText = mText + sufix;
                    
                    if (sufixFromGlobalValues.notNullOrEmpty())
                        mText += GlobalValueManager.getStringValue(sufixFromGlobalValues);
                    
                    if (prefixFromGlobalValues.notNullOrEmpty())
                        mText = GlobalValueManager.getStringValue(prefixFromGlobalValues) + mText;
                    
                    if (locSufixFromGlobalValues.notNullOrEmpty())
                        mText += Singleton<langManager>.instance.getText("global", GlobalValueManager.getStringValue(locSufixFromGlobalValues));
                    
                    if (locPrefixFromGlobalValues.notNullOrEmpty())
                        mText = Singleton<langManager>.instance.getText("global", GlobalValueManager.getStringValue(locPrefixFromGlobalValues)) + mText;
                    
                    if (addDelimiter)
                        mText = hlpManager.nummeric.delimiter(mText);
                }
               
                mChanged = true;
            }
        }
    }


    
}//end cUILabel
