/*
 * Joins the command-line arguments with spaces into one text and sends it to Evaluator twice, once
 * for the counts and grade and once for the list of errors. It then prints the grade, the counts
 * and each error's type and subtype.
 */
using System;
using ObdeRen.GrammarChecker;

namespace Evaluate
{
    /// <summary>
    /// Grades the text given in the arguments against the AtD server that src/App.config names.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string text = string.Join(" ", args);
            GrammarErrorContainer evaluation = Evaluator.Evaluate(text);
            GrammarErrorSummary summary = Evaluator.EvaluateFromScore(text);

            Console.WriteLine("Grade: {0}", summary.GrammarScore);
            Console.WriteLine("Words: {0}, sentences: {1}, spelling: {2}, grammar: {3}, style: {4}",
                summary.WordCount, summary.SentenceCount, summary.SpellingErrorCount, summary.GrammarErrorCount, summary.StyleErrorCount);

            // GrammarError is null, not empty, when nothing was found, so the loop below needs
            // this check.
            if (evaluation.GrammarError == null)
            {
                Console.WriteLine("Errors: none");
                return;
            }

            foreach (GrammarError error in evaluation.GrammarError)
            {
                Console.WriteLine("Error: {0} / {1}", error.GrammarErrorType, error.GrammarErrorSubType);
            }
        }
    }
}
