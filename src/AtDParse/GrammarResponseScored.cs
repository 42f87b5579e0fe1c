/*
 * Turns an XML metrics string into summary counts in one pass over the root's "metric" children.
 * Keys "sentences" and "words" set the counts, and types style, spell and grammar add to the error
 * totals. GrammarScore stays unset here; Evaluator fills it from the same string.
 */
using System;
using System.Linq;
using System.Xml.Linq;


namespace ObdeRen.GrammarChecker
{
    /// <summary>
    /// Wrapper for metrics returned from AtD
    /// </summary>
    public class GrammarErrorSummary
    {
        // these fields can only be retrieved and not set by the user
        public int SpellingErrorCount { get; private set; }
        public int GrammarErrorCount { get; private set; }
        public int StyleErrorCount { get; private set; }
        public int WordCount { get; private set; }
        public int SentenceCount { get; private set; }
        public string ErrorResponse { get; private set; }
        public int GrammarScore { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GrammarErrorSummary" /> class.
        /// </summary>
        /// <param name="parse">The statement to be parsed.</param>
        public GrammarErrorSummary(string parse)
        {
            var xDoc = XElement.Parse(parse);

            // Element(...).Value and Convert.ToInt32 throw if a metric lacks value, type or key,
            // or holds a non-integer value; the query runs lazily inside the loop.
            var metrics = xDoc.Elements().Where(metric => metric.Name == "metric")
                        .Select(metric =>
                                new
                                    {
                                        Value = Convert.ToInt32(metric.Element("value").Value),
                                        Type = metric.Element("type").Value,
                                        Key = metric.Element("key").Value
                                    });

            foreach (var error in metrics)
            {
                // Key is checked before Type; a repeated key keeps its last value, while errors
                // sum, e.g. spell metrics 2 and 3 give 5.
                if (error.Key == "sentences")
                    SentenceCount = error.Value;
                else if (error.Key == "words")
                    WordCount = error.Value;
                else if (error.Type == "style")
                    StyleErrorCount += error.Value;
                else if (error.Type == "spell")
                    SpellingErrorCount += error.Value;
                else if (error.Type == "grammar")
                    GrammarErrorCount += error.Value;
            }
            ErrorResponse = parse;

        }
    }

}
