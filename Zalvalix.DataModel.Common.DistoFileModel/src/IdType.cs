/*
 * Wraps a Guid that is generated on construction, and compares, hashes and prints by that Guid
 * value, so two instances holding equal Guids are equal.
 */
using System;

namespace Zalvalix.DataModel.Common.DistoFileModel
{
	public class IdType
	{
		public IdType() 
		{
			Id = Guid.NewGuid();
		}

		public Guid Id { get; set; }

		public override string ToString()
		{
			return Id.ToString();
		}

		public override bool Equals(object obj)
		{
			var id = obj as IdType;
			if (id == null)
			{
				return false;
			}

			return Id == id.Id;
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
