	/// <summary>
	/// ROLE 的摘要说明。
	/// </summary>
    internal struct ROLE
    {
        /// <summary>
        /// A default ROLE value runs no constructor, so this stays false.
        /// </summary>
        private bool _isCanModifyCs;
        internal ROLE(bool modifyCs)
        {
            _isCanModifyCs = modifyCs;
        }
    }
