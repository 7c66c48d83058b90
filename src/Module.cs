/*
 * Helpers used by the button and sprite animations: alpha fades through EZAnimation's FadeSprite,
 * a whole-degree angle and a flat distance between two points, builders that turn a
 * comma-separated frame code into an animation entry on a UIButtonMaxi or SpriteFrameAnimation,
 * and a set of operations on comma-separated lists. The list operations address items by 1-based
 * position and rest on GetItemCount and GetItemPos. The editing operations rebuild a new string
 * item by item through the two-argument AddItem. The class keeps no fields, so each method works
 * only on its arguments.
 */
using System.Collections.Generic;
using UnityEngine;

public class Module : MonoBehaviour 
{
    
    //------------------------------------------------------------------------

    //------------------------------------------------------------------------
    public void FadeIn(SpriteRoot sprite, float dur, float delay = 0)
    {
        // Both colours are white and differ only in alpha, from 0 to 1, with linear interpolation
        // over dur seconds, starting after delay seconds.
        FadeSprite.Do(sprite, EZAnimation.ANIM_MODE.By, new Color(1.0f, 1.0f, 1.0f, 0.0f),
                                                        new Color(1.0f, 1.0f, 1.0f, 1.0f),
                                                        new EZAnimation.Interpolator(EZAnimation.linear),
                                                        dur, delay, null, null);                            
    }

    //------------------------------------------------------------------------
    public void FadeOut(SpriteRoot sprite, float dur, float delay = 0)
    {
        // Mirror of FadeIn: alpha goes from 1 to 0 with the same linear interpolation, duration
        // and delay.
        FadeSprite.Do(sprite, EZAnimation.ANIM_MODE.By, new Color(1.0f, 1.0f, 1.0f, 1.0f),
                                                        new Color(1.0f, 1.0f, 1.0f, 0.0f),
                                                        new EZAnimation.Interpolator(EZAnimation.linear),
                                                        dur, delay, null, null);                            
    }
    
    //------------------------------------------------------------------------
    public float ambilSudut(Vector3 posAwal, Vector3 posAkhir)
    // antara dua vector <B>NB tampilkan angka bulat saja</B></br>
    {
        // Only x and y of the difference are used below; z is ignored.
        Vector3 selisih = posAkhir - posAwal;
        // Atan2 gives the direction from posAwal to posAkhir in -180..180 degrees, measured from
        // the positive x axis toward positive y.
        float sudut = Mathf.Rad2Deg * Mathf.Atan2(selisih.y, selisih.x);
        // Negative angles are shifted into 0..360: a difference of (0, -1) gives -90 and then 270.
        if (sudut < 0)
        {
            sudut += 360;
        }
        // The cast truncates before the modulo, so the result is a whole number from 0 to 359; a
        // tiny negative angle such as -0.000001 becomes 360 in float arithmetic and ends as 0.
        sudut = (int)sudut%360;
        return sudut;
    }

    //------------------------------------------------------------------------ 
    public float Jarak2Titik(Vector3 pos1, Vector3 pos2)
    // antara dua vecotr</br>
    // <B>pos1<B> dari <B>pos2</B></br>
    {
        float jarakX = pos2.x - pos1.x;
        float jarakY = pos2.y - pos1.y;
        
        // Planar distance in x and y only: (0,0,0) to (3,4,9) gives 5.
        return Mathf.Sqrt(jarakX*jarakX+jarakY*jarakY);
    }
    
    //------------------------------------------------------------------------ 
    public void setAnimasi(string namaAnimasi, UIButtonMaxi sp, string kodeAnim, bool ulang, float delay = 0.095f)
    // set jumlah frame </br>
    {
        // Builds a named entry for the button: the text code is kept as given and is also parsed
        // into numbers, then the entry is appended and the button is flagged as changed.
        AnimCodeCls tmpAnimCode = new AnimCodeCls();
        tmpAnimCode.animCode = kodeAnim;
        tmpAnimCode.animCodeExecute = new List<int>();
        // Positions are 1-based, hence i + 1; an empty code counts as one empty item and gives the
        // single frame 0.
        for (int i = 0; i < GetItemCount(kodeAnim); i++)
        {
            int itemPos;
            // An item that does not parse leaves 0, so "1,x,3" gives 1, 0, 3.
            int.TryParse(GetItemPos(kodeAnim, i + 1), out itemPos);
            tmpAnimCode.animCodeExecute.Add(itemPos);
        }

        tmpAnimCode.name = namaAnimasi;
        tmpAnimCode.loop = ulang;
        tmpAnimCode.delay = delay;
        // The list is not searched for an entry of the same name, so two calls with one name leave
        // two entries.
        sp.AnimasiAnimCode.Add(tmpAnimCode);
        sp.isChangedAnimCode = true;
    }

    //------------------------------------------------------------------------ 
    public void setAnimasi(SpriteFrameAnimation sp, string kodeAnim, bool ulang)
    // set jumlah frame </br>
    {
        // Same parsing as the button overload, but the entry gets no name and no delay; its
        // DelayAnimCode stays 0, which SpriteFrameAnimation.StepAnimCode replaces with 0.1 seconds
        // on the first step.
        SpriteAnimCode tmpAnimCode = new SpriteAnimCode();
        tmpAnimCode.AnimCode = kodeAnim;
        tmpAnimCode.AnimCodeList = new List<int>();
        for (int i = 0; i < GetItemCount(kodeAnim); i++)
        {
            int itemPos;
            int.TryParse(GetItemPos(kodeAnim, i + 1), out itemPos);
            tmpAnimCode.AnimCodeList.Add(itemPos);
        }
        tmpAnimCode.loop = ulang;
        sp.AnimasiAnimCode.Add(tmpAnimCode);
    }

    //------------------------------------------------------------------------ 
    public bool touchKlikBegan()
    {
        return false;
    }

    //------------------------------------------------------------------------
    public string CreateSequensialNumber(int start, int finish) {
        string str = string.Empty;

        // Counts from start to finish inclusive in either direction: (3, 5) gives "3,4,5", (5, 3)
        // gives "5,4,3" and (2, 2) gives "2".
        if (start <= finish) {
            for (int i = start; i <= finish; i++) {
                str += i.ToString();
                // The comma goes only between items, so there is no trailing comma.
                if (i < finish) str += ",";
            }
        } else if (start > finish) {
            for (int i = start; i >= finish; i--) {
                str += i.ToString();
                if (i > finish) str += ",";
            }
        }

        return str;
    }

    //------------------------------------------------------------------------
    public string GetItemPos(string pstr, int pos) {
        string str = string.Empty;
        int count = 1;

        // Walks the string once, collecting characters and counting commas; at a comma, if the
        // item number has reached pos the collected item is returned, otherwise collection
        // restarts. A pos of 0 or less therefore yields the first item, and a null string throws
        // on Length.
        for (int i = 0, n = pstr.Length; i < n; i++) {
            if (pstr.Substring(i, 1) == ",") {
                if (count >= pos) {
                    return str;
                } else {
                    str = string.Empty;
                    count++;
                }
            } else {
                str += pstr.Substring(i, 1);
            }
        }
        
		// After the loop str holds the last item and count is the item count. For "a,b,c" pos 3
		// and pos 4 both give "c", while pos 5 and beyond give an empty string; SortItem's look
		// one past the end therefore sees the last item again.
		if ((count + 1) < pos) 
            str = string.Empty;
        
        return str;
    }

    //------------------------------------------------------------------------
    public int GetItemCount(string pstr) {
        int iCount = 1;

        // Counts commas plus one, so "a,,b" has 3 items and an empty string counts as one empty
        // item; a null string throws on Length.
        if (pstr == string.Empty) return iCount;
        
        for (int i = 0, n = pstr.Length; i < n; i++) {
            if (pstr.Substring(i, 1) == ",") iCount++;
        }

        return iCount;
    }

    //------------------------------------------------------------------------
    public string RandomItemInString(string pstr) {
        int rndNum;
        string str = pstr;
        string strs = string.Empty;
        int nCount = GetItemCount(pstr);
        //----------------------------------------------------------
        int numMix = UnityEngine.Random.Range(5, 10);


        int Maju = 1;
        int Mundur = nCount;

        // Random.Range with ints excludes the upper bound, so numMix is 5 to 9 and this loop makes
        // 4 to 8 passes; each pass after the first reshuffles the previous pass's result.
        for (int i = 1; i < numMix; i++) {
            if (strs != string.Empty) {
                str = strs;
                strs = string.Empty;
            }

            Maju = 1;
            Mundur = nCount;

            // Each pass takes nCount items, each from the front pointer Maju or the back pointer
            // Mundur; as the two close in from both ends, every item is taken exactly once, giving
            // a permutation. For "1,2,3", picks back, front, front give "3,1,2".
            for (int j = 1; j <= nCount; j++) {
                // Range(1, 3) returns 1 or 2: front or back.
                rndNum = UnityEngine.Random.Range(1, 3);

                if (rndNum == 1) {
                    strs += GetItemPos(str, Maju);
                    Maju++;
                } else {
                    strs += GetItemPos(str, Mundur);
                    Mundur--;
                }

                if (j < nCount) { strs += ","; }
            }
        }

        return strs;
    }

    //------------------------------------------------------------------------
    public int CheckItem(string stringToFind, string sourceString) {
        // An empty source returns -1 at once; otherwise the result is the 1-based position of the
        // first item equal to stringToFind, or -1.
        if (sourceString == string.Empty) return -1;

        int nCount = GetItemCount(sourceString);
        for (int i = 1; i <= nCount; i++) {
            if (GetItemPos(sourceString, i) == stringToFind) {
                return i;
            }
        }

        return -1;
    }

    //------------------------------------------------------------------------
    public string AddItem(string sourceString, string addString) {
        string str = sourceString;

        // An empty source is read as an empty list, so no leading comma is added: ("", "x") gives
        // "x" and ("a", "") gives "a,". Rebuilding a list item by item through this method
        // therefore drops leading empty items: ",b" becomes "b".
        if (str == string.Empty) {
            str += addString;
        } else {
            str = str + "," + addString;
        }

        return str;
    }

    //------------------------------------------------------------------------
    public string AddItem(string sourceString, string addString, int pos) {
        string str = string.Empty;

        string inStr = string.Empty;
        int nCount = GetItemCount(sourceString);

        // Appends instead, logging a line, when pos is past the last item or the source is empty.
        if (pos > nCount || sourceString == string.Empty) {
            str = AddItem(sourceString, addString);
            UnityEngine.Debug.Log("item Created!");
        } else {
            // Otherwise the list is rebuilt with addString placed before the item at pos:
            // ("a,b,c", "x", 2) gives "a,x,b,c". A pos of 0 or less matches no item, so the list
            // comes back without addString.
            for (int i = 1; i < nCount + 1; i++) {
                inStr = GetItemPos(sourceString, i);

                if (i == pos) {
                    str = AddItem(AddItem(str, addString), inStr);
                } else {
                    str = AddItem(str, inStr);
                }
            }
        }

        return str;
    }

    //------------------------------------------------------------------------
    public string CutText(string sourceString, int pos) {
        string str = string.Empty;
        string inStr = string.Empty;
        int nCount = GetItemCount(sourceString);

        for (int i = 1; i <= nCount; i++) {
            inStr = GetItemPos(sourceString, i);

            // Drops the item at the 1-based pos: ("a,b,c", 2) gives "a,c"; an out-of-range pos
            // returns the list rebuilt unchanged.
            if (i != pos) str = AddItem(str, inStr);
        }

        return str;
    }

    //------------------------------------------------------------------------
    public string CutText(string sourceString, int fromPos, int toPos) {
        string str = string.Empty;
        string inStr = string.Empty;
        int nCount = GetItemCount(sourceString);

        for (int i = 1; i <= nCount; i++) {
            inStr = GetItemPos(sourceString, i);

            // Keeps items outside the inclusive range: ("a,b,c,d", 2, 3) gives "a,d"; a fromPos
            // above toPos removes nothing.
            if (i < fromPos || i > toPos) str = AddItem(str, inStr);
        }

        return str;
    }

    //------------------------------------------------------------------------
    public string CutText(string sourceString, string stringToCut) {
        string str = string.Empty;
        string inStr = string.Empty;
        int nCount = GetItemCount(sourceString);

        for (int i = 1; i <= nCount; i++) {
            inStr = GetItemPos(sourceString, i);

            // Removes every equal item, not just the first: ("a,b,a", "a") gives "b".
            if (inStr != stringToCut) {
                str = AddItem(str, inStr);
            }
        }

        return str;
    }

    //------------------------------------------------------------------------
    public string SwapItem(string sourceString, string oldString, string newString) {
        if (sourceString == string.Empty) {
            return string.Empty;
        }

        int nCount = GetItemCount(sourceString);
        string str = string.Empty;

        bool swapped = false;

        // Only the first match is replaced; later matches are skipped rather than copied, so
        // ("a,b,a", "a", "x") gives "x,b". With no match the list comes back rebuilt unchanged.
        for (int i = 1; i <= nCount; i++) {
            if (GetItemPos(sourceString, i) == oldString) {
                if (!swapped) {
                    str = AddItem(str, newString);
                    swapped = true;
                }
            } else {
                str = AddItem(str, GetItemPos(sourceString, i));
            }
        }
        return str;
    }

    //------------------------------------------------------------------------
    public string SwapItemByPos(string sourceString, int pos, string swapString) {
        if (sourceString == string.Empty) {
            return string.Empty;
        }

        int nCount = GetItemCount(sourceString);
        string str = string.Empty;

        bool swapped = false;

        // Replaces the item at the 1-based pos; a pos outside 1..nCount leaves the list unchanged.
        for (int i = 1; i <= nCount; i++) {
            if (i == pos) {
                if (!swapped) {
                    str = AddItem(str, swapString);
                    swapped = true;
                }
            } else {
                str = AddItem(str, GetItemPos(sourceString, i));
            }
        }
        return str;
    }

    //------------------------------------------------------------------------
    public string SortItem(string sourceString, bool inverse) {
        int nCount = GetItemCount(sourceString);
        int intA;
        int intB;

        //sort
        {
            // Bubble sort on numeric values: pass k compares neighbours 1..k and carries the
            // largest of them to the right. Items that do not parse compare as 0, and equal values
            // are never swapped, so they keep their order; "3,1,2" becomes "1,2,3".
            for (int k = nCount; k >= 1; k--) {
                for (int i = 1; i <= k; i++) {
                    int.TryParse(GetItemPos(sourceString, i), out intA);
                    // When i is nCount this reads one past the end; GetItemPos answers with the
                    // last item, so the pair compares equal and nothing moves.
                    int.TryParse(GetItemPos(sourceString, i + 1), out intB);

                    if (intA > intB) {
                        string itemA = GetItemPos(sourceString, i);
                        // A swap is two replacements by position, each rebuilding the whole
                        // string; itemA holds the left value because the first replacement
                        // overwrites it.
                        sourceString = SwapItemByPos(sourceString, i, GetItemPos(sourceString, i + 1));
                        sourceString = SwapItemByPos(sourceString, i + 1, itemA);
                    }
                }
            }
        }

        //reverse jika true
        if (inverse) {
            string newSource = string.Empty;

            // Reversing the ascending result gives descending order: "3,2,1".
            for (int i = nCount; i >= 1; i--) {
                newSource = AddItem(newSource, GetItemPos(sourceString, i));
            }

            sourceString = newSource;
        }

        return sourceString;
    }

    //------------------------------------------------------------------------
    public string SortItem(string sourceString, bool inverse, ref string sortOtherString) {
        int nCount = GetItemCount(sourceString);
        string newOtherString = sortOtherString;
        {
            int intA;
            int intB;

            for (int k = nCount; k >= 1; k--) {
                // Same sort as the other overload, but every swap is mirrored on the other list so
                // a parallel list stays aligned: values "30,10,20" with names "c,a,b" give
                // "10,20,30" and "a,b,c". The other list needs the same item count.
                for (int i = 1; i <= k; i++) {
                    int.TryParse(GetItemPos(sourceString, i), out intA);
                    int.TryParse(GetItemPos(sourceString, i + 1), out intB);

                    if (intA > intB) {
                        string itemA = GetItemPos(sourceString, i);
                        sourceString = SwapItemByPos(sourceString, i, GetItemPos(sourceString, i + 1));
                        sourceString = SwapItemByPos(sourceString, i + 1, itemA);

                        string otherA = GetItemPos(newOtherString, i);
                        newOtherString = SwapItemByPos(newOtherString, i, GetItemPos(newOtherString, i + 1));
                        newOtherString = SwapItemByPos(newOtherString, i + 1, otherA);
                    }
                }
            }
        }

        // The aligned other list is written back whether or not inverse is set; with inverse both
        // lists are then reversed together.
        sortOtherString = newOtherString;

        if (inverse) {
            string newSource = string.Empty;
            string newOther = string.Empty;

            for (int i = nCount; i >= 1; i--) {
                newSource = AddItem(newSource, GetItemPos(sourceString, i));
                newOther = AddItem(newOther, GetItemPos(newOtherString, i));
            }

            sourceString = newSource;
            sortOtherString = newOther;
        }

        return sourceString;
    }

    //------------------------------------------------------------------------
    public int FindGreatest(string sourceString) {
        int nCount = GetItemCount(sourceString);
        int retInt = int.MinValue;
        int currInt = 0;

        // Items that do not parse count as 0, so an empty string, read as one empty item, gives 0
        // rather than int.MinValue.
        for (int i = 1; i <= nCount; i++) {
            int.TryParse(GetItemPos(sourceString, i), out currInt);
            if (currInt > retInt) retInt = currInt;
        }
        return retInt;
    }

    //------------------------------------------------------------------------
    public int FindGreatest(string sourceString, ref int idx) {
        int nCount = GetItemCount(sourceString);
        int retInt = int.MinValue;
        int currInt = 0;

        for (int i = 1; i <= nCount; i++) {
            int.TryParse(GetItemPos(sourceString, i), out currInt);
            if (currInt > retInt) retInt = currInt;
        }

        //get idx
        {
            // A second pass finds the position of the maximum; it does not stop at the first hit,
            // so idx ends on the last occurrence: "5,9,9" gives 9 with idx 3.
            for (int i = 1; i <= nCount; i++) {
                int.TryParse(GetItemPos(sourceString, i), out currInt);
                if (currInt == retInt) idx = i;
            }
        }

        return retInt;
    }

    //------------------------------------------------------------------------ 
    public int FindSmallest(string sourceString) {
        int nCount = GetItemCount(sourceString);
        int retInt = int.MaxValue;
        int currInt = 0;

        // Same as FindGreatest with the comparison reversed; an empty string gives 0.
        for (int i = 1; i <= nCount; i++) {
            int.TryParse(GetItemPos(sourceString, i), out currInt);
            if (currInt < retInt) retInt = currInt;
        }
        return retInt;
    }

    //------------------------------------------------------------------------ 
    public int FindSmallest(string sourceString, ref int idx) {
        int nCount = GetItemCount(sourceString);
        int retInt = int.MaxValue;
        int currInt = 0;

        for (int i = 1; i <= nCount; i++) {
            int.TryParse(GetItemPos(sourceString, i), out currInt);
            if (currInt < retInt) retInt = currInt;
        }

        //get idx
        {
            // idx ends on the last occurrence of the minimum: "4,1,1" gives 1 with idx 3.
            for (int i = 1; i <= nCount; i++) {
                int.TryParse(GetItemPos(sourceString, i), out currInt);
                if (currInt == retInt) idx = i;
            }
        }

        return retInt;
    }
}
