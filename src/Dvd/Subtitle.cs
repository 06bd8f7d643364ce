using System;

namespace DVDSwarm.Dvd
{
    /// <summary>
    /// Describes one subtitle stream of a disc title; every value except Checked is fixed at
    /// construction.
    /// </summary>
    public sealed class Subtitle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Subtitle" /> class.
        /// </summary>
        /// <param name="track">The track.</param>
        /// <param name="language">The language.</param>
        /// <param name="description">The description.</param>
        /// <param name="aspect">The aspect.</param>
        public Subtitle(int track, int subpictureIndex, string language, string description, SubtitleAspect aspect)
        {
            if (string.IsNullOrEmpty(language))
            {
                throw new ArgumentException("language is null or empty.");
            }

            if (string.IsNullOrEmpty(description))
            {
                throw new ArgumentException("description is null or empty.");
            }

            _aspect = aspect;
            _description = description;
            _language = language;
            _subpictureIndex = subpictureIndex;
            _trackId = track;
        }

        #region Fields

        private SubtitleAspect _aspect;
        private string _description;
        private string _language;
        private int _subpictureIndex;
        private int _trackId;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the aspect.
        /// </summary>
        /// <value>The aspect.</value>
        public SubtitleAspect Aspect
        {
            get { return _aspect; }
        }

        /// <summary>
        /// New subtitles start selected.
        /// </summary>
        private bool _checked = true;
        /// <summary>
        /// Gets or sets a value indicating whether [checked].
        /// </summary>
        /// <value><c>true</c> if [checked]; otherwise, <c>false</c>.</value>
        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <value>The language.</value>
        public string Language
        {
            get { return _language; }
        }

        /// <summary>
        /// Gets the subpictureIndex.
        /// </summary>
        /// <value>The subpicture index.</value>
        public int SubpictureIndex
        {
            get { return _subpictureIndex; }
        }

        /// <summary>
        /// Gets the track id.
        /// </summary>
        /// <value>The track id.</value>
        public int TrackId
        {
            get { return _trackId; }
        }

        #endregion
    }
}
