namespace ValdaRix
{
    public partial class Obvador<PU, GD, PUD>
    {
        /// <summary>
        /// Server root the URLs are built on, ending with "/".
        /// </summary>
        public virtual string BaseUrl { get { return string.Empty; } }

        /// <summary>
        /// The game's name on the server; also the key of this game in the cross-promotion list.
        /// </summary>
        public virtual string GameName { get { return string.Empty; } }

        protected virtual string PackageName { get { return string.Empty; } }

        /// <summary>
        /// Push notifications start only when this is set.
        /// </summary>
        protected virtual string AppGcmSenderId { get { return string.Empty; } }
    }
}
