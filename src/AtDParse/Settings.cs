namespace ObdeRen.GrammarChecker
{
    /// <summary>
    /// Configuration class
    /// </summary>
    class EvaluationConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationConfiguration" /> class.
        /// </summary>
        public EvaluationConfiguration()
        {
        }
    }
}
