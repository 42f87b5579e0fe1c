using System;
using System.Linq;
using System.Xml.Linq;


namespace ObdeRen.GrammarChecker
{
    /// <summary>
    /// Class allows for parsing and grading of a document
    /// </summary>
    public class Evaluator
    {
        /// <summary>
        /// Retrieves verbose error and spelling information for a statement passed in.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns></returns>
        public static GrammarErrorContainer Evaluate(string statement)
        {
            // Two separate service calls: checkDocument for the verbose error list, and stats for
            // the metrics that drive the score.
            var resultStringVerbose = AtDProxy.AtDDataParse(statement);
            var resultString = AtDProxy.AtDScoreParse(statement);

            return ExtractDataFromParse(resultString, resultStringVerbose);
        }

        /// <summary>
        /// Evaluates the statement and collects grammar scoring metrics.
        /// </summary>
        /// <param name="statement">The statement to be evaluated.</param>
        /// <returns>Summary of grammar errors</returns>
        public static GrammarErrorSummary EvaluateFromScore(string statement)
        {
            var scoreString = AtDProxy.AtDScoreParse(statement);

            return ExtractScoreFromParse(scoreString);
        }

        /// <summary>
        /// Grade the passed in statement and return the results.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>container object with the grammar score</returns>
        public static GrammarErrorContainer GradeEvaluation(string statement)
        {
            // Only the stats call is made, so the container gets null as its verbose data.
            var resultString = AtDProxy.AtDScoreParse(statement);

            return ExtractDataFromParse(resultString, null);
        }

        /// <summary>
        /// Extracts the data from parse.
        /// </summary>
        /// <param name="parse">The parse.</param>
        /// <param name="verbose">The verbose.</param>
        /// <returns>container object with parsed information</returns>
        private static GrammarErrorContainer ExtractDataFromParse(string parse, string verbose)
        {
            return new GrammarErrorContainer(parse, verbose)
            {
                GrammarScore = GetScore(parse),
            };
        }
        /// <summary>
        /// Extracts the score data from parse.
        /// </summary>
        /// <param name="parse">string that contains the xml with metrics.</param>
        /// <returns>container object with parsed information</returns>
        private static GrammarErrorSummary ExtractScoreFromParse(string parse)
        {
            // The constructor parses the same XML into counts, then GetScore parses it again for
            // the grade using the same rules.
            var evaluation = new GrammarErrorSummary(parse);
            evaluation.GrammarScore = GetScore(parse);
            return evaluation;
        }

        /// <summary>
        /// Parses the statement and returns a grade for the statement passed in.
        /// </summary>
        /// <param name="data">The statement.</param>
        /// <returns>The grammar score</returns>
        private static int GetScore(string data)
        {
            // get document metric information from the passed in xml string.
            var metrics = XElement.Parse(data).Elements().Where(metric => metric.Name == "metric")
                       .Select(metric => new
                       {
                           Value = Convert.ToInt32(metric.Element("value").Value),
                           Type = metric.Element("type").Value,
                           Key = metric.Element("key").Value
                       });

            // initialize metrics
            int words = 0;
            // Any metric absent from the response stays 0, and a word count of 0 makes the grade
            // 0.
            int sentences = 0;
            int spellingErrorCount = 0;
            int grammarErrorCount = 0;
            int styleErrorCount = 0;

            // parse metrics and set values.
            foreach (var error in metrics)
            {
                // Keys are tested before types, so words and sentences keep the last value seen.
                // Error metrics of one type are summed, and other types are ignored. The
                // projection runs here, so a metric missing its value, type or key element throws,
                // as does a non-integer value.
                if (error.Key == "sentences")
                    sentences = error.Value;
                else if (error.Key == "words")
                    words = error.Value;
                else if (error.Type == "style")
                    styleErrorCount += error.Value;
                else if (error.Type == "spell")
                    spellingErrorCount += error.Value;
                else if (error.Type == "grammar")
                    grammarErrorCount += error.Value;
            }

            // run the grade and return score
            return Grader.RunGrade(words, sentences, spellingErrorCount, grammarErrorCount, styleErrorCount);
        }
    }
}
