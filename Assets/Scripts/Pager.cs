/// <summary>
/// Page index within pageCount pages: pageUp and pageDown step it and return it, stopping at the
/// first and last page, or wrapping around when loop is set.
/// </summary>
public class Pager
{
	private int page;
	private int pageCount;
	private bool loop;

	public Pager(int startPage, int pageCount, bool loop)
	{
		this.page = startPage;
		this.pageCount = pageCount;
		this.loop = loop;
	}

	public int pageUp()
	{
		return setPage(page + 1);
	}

	public int pageDown()
	{
		return setPage(page - 1);
	}

	private int setPage(int newPage)
	{
		if (pageCount <= 0)
		{
			return page;
		}
		if (newPage >= pageCount)
		{
			newPage = loop ? 0 : pageCount - 1;
		}
		else if (newPage < 0)
		{
			newPage = loop ? pageCount - 1 : 0;
		}
		page = newPage;
		return page;
	}
}
