namespace SignedSealedAndDelivered
{
    /// <summary>
    /// Class used to define each segment object created when adding files to a vault file
    /// </summary>
    class FileSegment
    {
        /// <summary>
        /// The setter keeps the caller's array itself, so later changes to it show here.
        /// </summary>
        private byte[] _segmentdata;

        public FileSegment() { }

        /// <summary>
        /// Segment of data. Encrypted.
        /// </summary>
        public byte[] SegmentData
        {
            get { return _segmentdata; }
            set { _segmentdata = value; }
        }
    }
}
