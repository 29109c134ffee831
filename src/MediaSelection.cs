/*
 * Keeps one list of selected MP_MediaItem entries, created empty; every accessor returns that same
 * list instance, so changes made through one are seen through all of them.
 */
using System.Collections.Generic;

public class MediaSelection
{
	private List<MP_MediaItem> selectedItems = new List<MP_MediaItem>();

	public List<MP_MediaItem> GetSelectedItems()
	{
		return selectedItems;
	}

	public List<MP_MediaItem> SelectedmediaItems
	{
		get
		{
			return selectedItems;
		}
	}

	public List<MP_MediaItem> Items
	{
		get
		{
			return SelectedmediaItems;
		}
	}

	public List<MP_MediaItem> GetSelectedItemsList()
	{
		return SelectedmediaItems;
	}
}
