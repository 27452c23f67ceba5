namespace OblaVo.Bacchus.Common.Customisation
{
    using System;

    /// <summary>
    /// Carries the event that announces label customisation changes. It also fetches unqualified
    /// labels through the shared cache.
    /// </summary>
    public class CustomisationData
    {
        /// <summary>
        /// Delegate for the <see cref="CustomisationsChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event arguments.</param>
        public delegate void CustomisationsChangedHandler(object sender, EventArgs e);

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomisationData"/> class.
        /// </summary>
        public CustomisationData()
        {
        }

        /// <summary>
        /// Raise the <see cref="CustomisationsChanged"/> event.
        /// </summary>
        public void NotifyDataChanged()
        {
            // Raising the event with no subscribers does nothing, because
            // changeEvent invokes it only when a handler is present.
            this.changeEvent(new EventArgs());
        }


        /// <summary>
        /// User customisations changed event.
        /// </summary>
        public event CustomisationsChangedHandler CustomisationsChanged;

        public void changeEvent(EventArgs args)
        {
            this.CustomisationsChanged?.Invoke(this, args);
        }


        /// <summary>
        /// Returns an unqualified label, the same as
        /// ClientCustomisationCache.Instance.GetLabel(path).
        /// </summary>
        public string FetchLabelPath(string path)
        {
            return ClientCustomisationCache.Instance.GetLabel(path);
        }

    }
}
