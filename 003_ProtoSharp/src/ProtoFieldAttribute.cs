/*
 * Marks a property or field as a protobuf field with a required tag number, plus an optional Rule
 * and Encoding given as named arguments; Type can only be set from inside the assembly.
 */
using System;
using System.Text;

namespace ProtoSharp
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ProtoFieldAttribute : Attribute
    {
        private Int32 _tag;
        private ProtoFieldRule _rule;
        private ProtoFieldType _type;
        private ProtoFieldEncoding _encoding;

        /// <summary>
        /// The tag is stored as given, with no range check.
        /// </summary>
        public ProtoFieldAttribute(Int32 tag)
        {
            _tag = tag;
        }

        public Int32 Tag
        {
            get { return _tag; }
        }

        public ProtoFieldRule Rule
        {
            get { return _rule; }
            set { _rule = value; }
        }

        internal ProtoFieldType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public ProtoFieldEncoding Encoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }
    }
}
