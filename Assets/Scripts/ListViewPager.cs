/*
 * Turns the list into pages that show one element at a time. Start hides all elements and shows
 * the one whose id matches pageIndex, and it sets up a Pager and an optional dot indicator over
 * the element count. pageUp and pageDown get the new index from the Pager and refresh the view
 * only when the index changed.
 */
using System;
using UnityEngine;

public class ListViewPager : ListView {

    public bool loopPages;
    private int pageIndex = 0;
    private int lastPageIndex = 0;

    public DotIndicator dotIndicator;

    private Pager pager;
	// Use this for initialization

	
	void Start () {		
		DiagnosticManager.StartBegin(this);
		base.Init();
		hideAllElements();
        showElement(pageIndex);        
        // The element count is taken after Init, so only static elements created there are
        // counted.
        pager = new Pager(0, elements.Count, loopPages);
		
		if(dotIndicator)
		{
			dotIndicator.createIndicator(elements.Count);
		}
		DiagnosticManager.StartEnd(this);
	}
	
    public void pageUp()
    {
        pageIndex = pager.pageUp();
        pageList();
    }

    public void pageDown()
    {
        pageIndex = pager.pageDown();
        pageList();
    }

    private void pageList()
    {
        // An unchanged index leaves the visible element, the dots and the fonts as they are.
        if (lastPageIndex != pageIndex)
        {
            hideAllElements();
            // Elements are found by their id, so this relies on ids equal to the index, which
            // static elements and integer ids give.
            showElement(pageIndex);
			if(dotIndicator)
			{
				dotIndicator.setActiveDot(pageIndex);
			}
			
			Singleton<langManager>.instance.swapFonts();
        }
        lastPageIndex = pageIndex;
    }
}
