using System;
using System.Configuration;

namespace ObdeRen.GrammarChecker
{
    /// <summary>
    /// Utility class that generates a grade for the statement passed in
    /// </summary>
    internal static class Grader
    {
        /// <summary>
        /// The weight value which we will assign to spelling
        /// </summary>
        private static double spellingWeight = 3;

        /// <summary>
        /// The weight which will be assigned to grammar
        /// </summary>
        private static double grammarWeight = 2;

        /// <summary>
        /// The weight which will be assigned to style values
        /// </summary>
        private static double styleWeight = 1;

        /// <summary>
        /// The average sentence length of a document (in characters)
        /// </summary>
        static int averageSentenceLength = 15;

        /// <summary>
        /// The average sentence length tolerance, in comparison with the average
        /// sentence length, in character, that is acceptable
        /// </summary>
        static int averageSentenceLengthTolerance = 8;

        /// <summary>
        /// The error rate mean
        /// </summary>
        static readonly double errorMean = 0;

        /// <summary>
        /// The error rate standard deviation
        /// </summary>
        static readonly double errorStandardDeviation = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="Grader" /> class.
        /// </summary>
        static Grader()
        {
            // set up config values
            spellingWeight = Convert.ToDouble(ConfigurationManager.AppSettings.Get("SpellingWeight"));
            // A missing app setting yields null, which Convert turns into 0. Numbers are parsed
            // with the current culture's format.
            grammarWeight = Convert.ToDouble(ConfigurationManager.AppSettings.Get("GrammarWeight"));
            styleWeight = Convert.ToDouble(ConfigurationManager.AppSettings.Get("StyleWeight"));

            averageSentenceLength = Convert.ToInt32(ConfigurationManager.AppSettings.Get("AverageSentenceLength"));
            averageSentenceLengthTolerance =
                Convert.ToInt32(ConfigurationManager.AppSettings.Get("AverageSentenceLengthTolerance"));

            // These two set the grading curve. With both at 0, any error gives 0 and an error-free
            // text gives 100.
            errorMean = Convert.ToDouble(ConfigurationManager.AppSettings.Get("ErrorMean"));
            errorStandardDeviation = Convert.ToDouble(ConfigurationManager.AppSettings.Get("ErrorStandardDeviation"));
        }
        
        /// <summary>
        /// Runs a grade against the passed in error metrics
        /// </summary>
        /// <param name="words">The words.</param>
        /// <param name="sentences">The sentences.</param>
        /// <param name="spellingErrorCount">The spelling error count.</param>
        /// <param name="grammarErrorCount">The grammar error count.</param>
        /// <param name="styleErrorCount">The style error count.</param>
        /// <returns>The result of the grade</returns>
        /// <remarks>
        /// All rates are calculated on a 'per word' basis
        /// </remarks>
        internal static int RunGrade(int words, int sentences, int spellingErrorCount, int grammarErrorCount, int styleErrorCount)
        {
            // Guards the per-word divisions below. A text with no counted words scores 0,
            // including stats that lack a words metric.
            if (words <= 0)
                return 0;

            double spellingRate = spellingErrorCount / (double)words;
            double grammarRate = grammarErrorCount / (double)words;
            double styleRate = styleErrorCount / (double)words;

            // don't grade on weighting
            double weightedErrorCount =
                (spellingErrorCount) + (grammarErrorCount) + styleErrorCount;

            double grade = Math.Max(spellingRate + grammarRate + styleRate, 0);
            // The grade uses the unweighted total of the three error kinds divided by the word
            // count.
            return GetGrade(weightedErrorCount, words, errorMean, errorStandardDeviation);
        }

        /// <summary>
        /// Modified normal distribution formula which allows for a customer mean and SD for better grading.
        /// </summary>
        /// <param name="errorCount">The error count.</param>
        /// <param name="words">The words.</param>
        /// <param name="mean">The mean of the data.</param>
        /// <param name="deviation">The standard deviation of the data.</param>
        /// <returns>The grade between 1-100</returns>
        private static int GetGrade(double errorCount, double words, double mean, double deviation)
        {
            double errorRate = errorCount / words;

            // a linear curve is used instead of a bell curve function; the tolerance lies three standard deviations above the mean
            double tolerance = mean + deviation * 3;

            // anything above or equal to this tolerance fails

            // down below this tolerance passes
            if (errorRate > mean) // values above the mean are between 0-75
            {
                // With a deviation of 0 the tolerance equals the mean, so this return also keeps
                // the division below from being by zero.
                if (errorRate >= tolerance) //fail
                    return 0;

                double rangeDenominator = (tolerance - mean);
                double effectiveValue = (errorRate - mean) / rangeDenominator;

                // Maps the range mean to tolerance linearly onto 75 down to 0. Example: mean 0.05
                // and deviation 0.02 give tolerance 0.11. A rate of 0.08 gives 0.03 / 0.06 = 0.5,
                // and 75 - 37.5 = 37.5, which Convert.ToInt32 rounds to even, 38.
                return Convert.ToInt32(75-(effectiveValue*75));
            }
            else // Value passed the tolerance threshold and are between 75-100
            {
                double tolerancePassed = 0; // these are always left untouched

                // an error rate of exactly 0 has no 'real' effective value
                if (errorRate <= tolerancePassed)
                    return 100;

                // Here 0 < errorRate <= mean, so mean is positive and the division is defined.
                double rangeDenominator = mean;
                double effectiveValue = (mean - errorRate) / rangeDenominator;

                // Maps the range 0 to mean onto 100 down to 75. Example: mean 0.05 and rate 0.025
                // give 0.5, and 25 - 12.5 = 12.5 rounds to even, 12, so the grade is 88.
                return Math.Min((100 - Convert.ToInt32(25 - (effectiveValue * 25))), 100);
            }
        }
    }
}
