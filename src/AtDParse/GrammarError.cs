namespace ObdeRen.GrammarChecker
{
    /// <summary>
    /// Type of Grammar Error
    /// </summary>
    public enum ErrorType
    {
        Grammar = 1,
        Spelling = 2,
        Style = 3,
        Unknown = 999
    }

    /// <summary>
    /// Specific type of grammar error.
    /// </summary>
    public enum ErrorSubType
    {
        PassiveVoice = 1,
        Spelling = 2,
        Unknown = 999
    }

    /// <summary>
    /// Class which represents a grammar error.
    /// </summary>
    public class GrammarError
    {
        /// <summary>
        /// Property of Error Type as it pertains to AtD
        /// Could be either grammar or spelling
        /// </summary>
        public ErrorType GrammarErrorType { get; set; }

        /// <summary>
        /// Property the sub type of an error.
        /// This gets a bit more specific than the error type.
        /// GrammarErrorType yields "Grammar" and "PassiveVoice"
        /// </summary>
        public ErrorSubType GrammarErrorSubType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GrammarError" /> class.
        /// </summary>
        /// <param name="errorTypeName">Name of the error type.</param>
        /// <param name="errorTypeDescription">The error type description.</param>
        public GrammarError(string errorTypeName, string errorTypeDescription)
        {
            // Matching is exact and case-sensitive. Any other name, null included, gives Unknown.
            switch (errorTypeName)
            {
                case "spelling":
                    GrammarErrorType = ErrorType.Spelling;
                    break;
                case "grammar":
                    GrammarErrorType = ErrorType.Grammar;
                    break;
                default:
                    GrammarErrorType = ErrorType.Unknown;
                    break;
            }

            // The description is mapped independently of the type name, so the two are not checked
            // against each other. Any unmatched description gives Unknown.
            switch (errorTypeDescription)
            {
                case "Passive voice":
                   GrammarErrorSubType = ErrorSubType.PassiveVoice;
                   break;
                case "spelling":
                   GrammarErrorSubType = ErrorSubType.Spelling;
                   break;
                default:
                   GrammarErrorSubType = ErrorSubType.Unknown;
                   break;

            }
        }
    }
}
