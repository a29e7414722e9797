using System;
using System.Collections.Generic;

namespace Microsoft.TridentWordAddIn.Common
{
    /// <summary>
    /// Whether the fields checked are valid, with a message for each field that is not.
    /// </summary>
    public class ValidationResult
    {
        public ValidationResult(bool isValid)
        {
            this.IsValid = isValid;
            this.Messages = new List<string>();
        }

        public bool IsValid { get; private set; }

        public List<string> Messages { get; private set; }

        /// <summary>
        /// Returns the messages, one a line (empty when valid).
        /// </summary>
        public string GetMessage()
        {
            return string.Join(Environment.NewLine, this.Messages);
        }

        /// <summary>
        /// Adds the result of other fields: valid only if both are.
        /// </summary>
        public void Merge(ValidationResult result)
        {
            this.IsValid = this.IsValid && result.IsValid;
            this.Messages.AddRange(result.Messages);
        }
    }
}
