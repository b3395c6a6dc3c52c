/*
 * In-app purchase functionality with its validity window and an extension flag. Equality and the
 * hash code depend only on Id, so entries with different dates compare equal and collapse into one
 * in sets or dictionary keys.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.InAppPurchase
{
    public class FunctionalityEntry
    {
        public FunctionalityEnum Id { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public bool AlreadyExtended { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is FunctionalityEntry)
            {
                var e = (FunctionalityEntry)obj;
                return Id.Equals(e.Id);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return (int)Id;
        }

    }
}
