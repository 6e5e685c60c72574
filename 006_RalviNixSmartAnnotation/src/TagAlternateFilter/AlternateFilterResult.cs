namespace RalviNix.SmartAnnotation.TagAlternateFilter
{
    /// <summary>
    /// A filter's verdict on one tag; in the filters here only Fail carries a Reason.
    /// </summary>
    struct AlternateFilterResult
    {
        public AlternateFilterState State { get; }
        public string Reason { get; }

        /// <summary>
        /// The verdict, under the name the tagging service reads.
        /// </summary>
        public AlternateFilterState Result => State;

        public AlternateFilterResult(AlternateFilterState state, string reason = null)
        {
            State = state;
            Reason = reason;
        }
    }
}
