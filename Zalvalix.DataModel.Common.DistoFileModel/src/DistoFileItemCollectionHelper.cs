/*
 * Finds where a scene or document sits in a list by linear search on IdType equality, returning
 * the first matching index and throwing ArgumentException when nothing matches.
 */
using System;
using System.Collections.Generic;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class DistoFileItemCollectionHelper
	{
		public static int GetSceneIndex(IList<Scene> list, IdType itemId)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Id.Equals(itemId))
				{
					return i;
				}
			}
			throw new ArgumentException("itemId");
		}

		public static int GetDocumentIndex(IList<Document> list, IdType itemId)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Id.Equals(itemId))
				{
					return i;
				}
			}
			throw new ArgumentException("itemId");
		}
	}
}
