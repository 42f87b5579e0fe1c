/*
 * Runs Evaluator against AtDServer.Server, which the fixture starts once for the test class at the
 * AtDProxyUrl setting. The tests check the counts, grades and error lists that come back. Texts
 * are built from cleanWords so that each error sits where it is placed, and the expected grades
 * follow from errors over words.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using Xunit;

namespace ObdeRen.GrammarChecker.Tests
{
    /// <summary>
    /// Starts the AtD stand-in at the settings' AtDProxyUrl for the tests' lifetime.
    /// </summary>
    public sealed class AtDServerFixture : IDisposable
    {
        /// <summary>
        /// HttpListener prefixes must end in a slash, so the AtDProxyUrl setting is given without
        /// one.
        /// </summary>
        private readonly HttpListener listener =
            AtDServer.Server.Start(ConfigurationManager.AppSettings["AtDProxyUrl"] + "/");

        public void Dispose()
        {
            listener.Close();
        }
    }

    public class EvaluatorTests : IClassFixture<AtDServerFixture>
    {
        /// <summary>
        /// Twenty-four words of the word list, none repeated, none passive.
        /// </summary>
        private static readonly string[] cleanWords = ("one two three four five six seven eight nine ten eleven twelve "
            + "thirteen fourteen fifteen sixteen seventeen eighteen nineteen twenty thirty forty fifty sixty").Split(' ');

        /// <summary>
        /// 8 words with a spelling, a grammar and a style error, then a sentence of 22 clean words:
        /// an error rate of 3 / 30 = 0.1, which Grader puts at 75 - (0.1 - 0.05) / 0.15 * 75 = 50.
        /// </summary>
        private static readonly string textWithErrors =
            "Teh cat was chased by the the dog. " + string.Join(" ", cleanWords.Take(22)) + "!";

        [Fact]
        public void EvaluateFromScoreCountsTheTextAndGradesIt()
        {
            GrammarErrorSummary summary = Evaluator.EvaluateFromScore(textWithErrors);

            // The 30 words are 8 in the first sentence and 22 clean ones. There are 2 sentences
            // because the text splits at the period and at the closing exclamation mark.
            Assert.Equal(30, summary.WordCount);
            Assert.Equal(2, summary.SentenceCount);
            // Teh is the misspelling, "the the" counts as grammar and "was chased" counts as
            // style.
            Assert.Equal(1, summary.SpellingErrorCount);
            Assert.Equal(1, summary.GrammarErrorCount);
            Assert.Equal(1, summary.StyleErrorCount);
            Assert.Equal(50, summary.GrammarScore);
        }

        [Theory]
        [InlineData(10, false, 100)] // no errors
        [InlineData(24, true, 80)]   // 1 / 25 = 0.04, under ErrorMean: 100 - (25 - 0.2 * 25)
        [InlineData(9, true, 50)]    // 1 / 10 = 0.1, above ErrorMean
        [InlineData(3, true, 0)]     // 1 / 4 = 0.25, past ErrorMean + 3 x ErrorStandardDeviation
        [InlineData(0, false, 0)]    // empty text
        public void GradeFollowsTheErrorRate(int clean, bool misspelled, int grade)
        {
            // With clean at 0 and no misspelling the text is empty, which the last case grades 0.
            string text = (misspelled ? "Teh " : "") + string.Join(" ", cleanWords.Take(clean));

            Assert.Equal(grade, Evaluator.EvaluateFromScore(text).GrammarScore);
        }

        [Fact]
        public void EvaluateListsTheErrorsFound()
        {
            GrammarErrorContainer evaluation = Evaluator.Evaluate(textWithErrors);

            Assert.Equal(50, evaluation.GrammarScore);
            // The errors come in text order. The server types passive voice as grammar, and the
            // repeated word maps to the Unknown subtype.
            Assert.Equal(
                new[] { (ErrorType.Spelling, ErrorSubType.Spelling), (ErrorType.Grammar, ErrorSubType.PassiveVoice), (ErrorType.Grammar, ErrorSubType.Unknown) },
                evaluation.GrammarError.Select(error => (error.GrammarErrorType, error.GrammarErrorSubType)));

            GrammarErrorContainer clean = Evaluator.Evaluate("The cat chased the dog.");

            // A text without errors gives a null list, not an empty one.
            Assert.Null(clean.GrammarError);
            Assert.Equal(100, clean.GrammarScore);
        }

        [Fact]
        public void GradeEvaluationReturnsTheGrade()
        {
            GrammarErrorContainer evaluation = Evaluator.GradeEvaluation(textWithErrors);

            Assert.Equal(50, evaluation.GrammarScore);
            // ErrorResponse holds the raw stats answer, whose root element is scores, and no
            // verbose answer is kept.
            Assert.StartsWith("<scores>", evaluation.ErrorResponse);
            Assert.Null(evaluation.VerboseErrorResponse);
        }
    }
}
