namespace SignedSealedAndDelivered
{
    /// <summary>
    /// The software settings that each vault receives. The values are kept in Properties.Settings.
    /// </summary>
    internal class Settings
    {
        /// <summary>
        /// The phrase under which each vault stores its own encryption phrase
        /// </summary>
        internal string BaseEncryptionPhrase
        {
            get { return Properties.Settings.Default.BaseEncryptionPhrase; }
        }
    }
}
