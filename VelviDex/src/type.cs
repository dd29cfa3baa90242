/*
 * Pairs a numeric type id with its name; ToString returns the name, null when unset, so the struct
 * shows as that text wherever it is printed or listed.
 */
using System;

	/// <summary>
	/// type 的摘要说明。
	/// </summary>
	internal struct Type
	{
        private int _typeId;
        internal int typeId
        {
            get { return _typeId; }
            set { _typeId = value; }
        }
        private string _typeName;
        internal string typeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }
        public override string ToString()
        {
            return _typeName;
        }
	}
