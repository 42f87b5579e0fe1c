using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;


// COM Objects need to have a Guid and Namespace assigned to avoid clashes within individual machines
[assembly: System.Runtime.InteropServices.Guid("FB341470-707D-4E34-9080-BB6F0E262CED")]
namespace ObdeRen.GrammarChecker
{
    /// <summary>
    /// Container class used to maintain information about the returned results from a grammar check.
    /// </summary>
    public class GrammarErrorContainer
    {
        // we do not want to allow the user to set this, only get the list of errors
        private readonly List<GrammarError> grammarError;
        
        /// <summary>
        /// Pass though for the ATD response string (full response)
        /// We are keeping these for historical errors relating to sentence structure.
        /// </summary>
        public string ErrorResponse { get; private set; }

        /// <summary>
        /// Pass-through string for the ATD Response string (abridged response)
        /// This is primarily used for spelling. Spelling errors are not included
        /// in the non-verbose response from AtD due to character encoding in XML
        /// apparantly not being accepted in spell errors (odd).
        /// We are keeping these for historical errors relating to sentence structure.
        /// </summary>
        public string VerboseErrorResponse { get; private set; }

        /// <summary>
        /// The grammar score
        /// </summary>
        /// <value>The grammar score.</value>
        public int GrammarScore { get; set; }
        
        /// <summary>
        /// The corrections that need to be made for the currently run grammar score.
        /// </summary>
        /// <value>The grammar error.</value>
        public List<GrammarError> GrammarError
        {
            get
            {
                // Null, not an empty list, when the parsed reply had no error elements, so callers
                // must check before iterating.
                return grammarError;
            }
        }

        /// <summary>
        /// Retrieves grammar error information from XDocument parsed by AtD.
        /// </summary>
        /// <param name="parse">The parse returned from AtD.</param>
        /// <param name="verbose">The verbose AtD response.</param>
        public GrammarErrorContainer(string parse, string verbose)
        {
            // create XDocument from source string
            var xDoc = XElement.Parse(verbose ?? parse);

            // parse the XDocument and return a 'flat' table
            var errors = xDoc.Elements().Where(error => error.Name == "error")
                        .Select(error =>
                            new
                            {
                                TypeName = error.Element("type").Value,
                                Description = error.Element("description").Value
                            });

            // empty errors can exist, the error list is only built when there are errors.
            if (errors.Count() > 0)
            {
                // The list is created only here, so a reply with no direct "error" children of the
                // root leaves it null. A <scores> stats reply is one such case.
                grammarError = new List<GrammarError>();
                // The query is deferred, so this runs it a second time after Count(). A missing
                // type or description child already throws NullReferenceException at Count().
                foreach (var error in errors)
                {
                    grammarError.Add(new GrammarError(error.TypeName, error.Description));            
                }
            }

            // Both raw strings are kept as given, although only one was parsed: verbose when it is
            // not null, otherwise parse.
            ErrorResponse = parse;
            VerboseErrorResponse = verbose;
        }
    }
}
