/*
 * Defines an attribute that tags a property with a field name, which is empty by default. It also
 * defines QueryParameter and BodyParameter subclasses that add nothing but their own type.
 */
using System;

namespace PhoneBar.MAPI.Helpers
{
    class RestParameter : Attribute
    {
        public string FieldName { get; private set; }

        public RestParameter(string fieldName = "")
        {
            FieldName = fieldName;
        }
    }

    class QueryParameter : RestParameter
    {
        public QueryParameter(string fieldName = "") : base(fieldName) { }
    }

    class BodyParameter : RestParameter
    {
        public BodyParameter(string fieldName = "") : base(fieldName) { }
    }
}
