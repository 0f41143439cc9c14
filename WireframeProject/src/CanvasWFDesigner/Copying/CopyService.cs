/*
 * Keeps one process-wide copy set of canvas items, each paired with the point where it was last
 * pasted. AddCopyItems replaces the whole set, SetLastPastePoint updates entries after a paste,
 * and Items exposes the live list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Rennorel.Projects.Wireframe.CanvasWFDesigner.Copying
{
	static class CopyService
	{
		/// <summary>
		/// Static and shared; Items returns this same list, so callers see and can change it
		/// directly.
		/// </summary>
		private static List<CopyingItem> itemsToCopy = new List<CopyingItem>();

		/// <summary>
		/// Replaces any earlier copy set; with useZeroPoints false each item starts from its
		/// current canvas position.
		/// </summary>
		public static void AddCopyItems(List<SketchItemBase> items, bool useZeroPoints = true)
		{
			ClearCopyItems();
			foreach (SketchItemBase item in items)
			{
				if (useZeroPoints)
				{
					itemsToCopy.Add(new CopyingItem() { Item = item, LastPastePoint = new Point(0, 0) });
				}
				else
				{
					// Reads the attached Canvas.Left and Canvas.Top values, which are NaN for an
					// item that has never had them set.
					itemsToCopy.Add(new CopyingItem() { Item = item, LastPastePoint = new Point(Canvas.GetLeft(item), Canvas.GetTop(item)) });
				}
			}
		}

		public static void SetLastPastePoint(SketchItemBase item, Point lastPastePoint)
		{
			// Matches by reference; an item that is not in the copy set is ignored.
			var query = itemsToCopy.Where(i => i.Item == item);
			if (query.Any())
			{
				foreach (var cItem in query)
				{
					cItem.LastPastePoint = lastPastePoint;
				}
			}
		}
		public static void ClearCopyItems()
		{
			itemsToCopy.Clear();
		}

		public static List<CopyingItem> Items
		{
			get
			{
				return itemsToCopy;
			}
		}

		internal class CopyingItem
		{
			public SketchItemBase Item { get; set; }
			public Point LastPastePoint {get; set;}
		}
	}

    
}
