/*
 * Attribute that attaches a fixed string to whatever it decorates; Value returns the constructor
 * argument unchanged.
 */
using System;

namespace Zalvalix.DataModel.ApplicationManagement.StringEnum
{
    public class StringValue : Attribute
    {
        private readonly string _value;
        public StringValue(string value)
        {
            _value = value;
        }
        public string Value
        {
            get { return _value; }
        }
    }
}
