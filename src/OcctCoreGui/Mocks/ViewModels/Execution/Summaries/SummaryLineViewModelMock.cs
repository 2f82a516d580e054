/*
 * Supplies one label-and-value row for a test summary, with default text that callers may
 * overwrite through the settable properties.
 */
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;

namespace OcctCoreGui.Mocks.ViewModels.Execution.Summaries
{
	/// <summary>
	/// Mock version of <see cref="ISummaryLineViewModel"/>
	/// </summary>
    public class SummaryLineViewModelMock : ViewModelBaseMock,
	    ISummaryLineViewModel
    {
		/// <summary>
		/// Construction
		/// </summary>
        public SummaryLineViewModelMock()
        {
	        // Default label; object initializers in the summary mock replace it after this
	        // constructor runs.
	        Line = "3 Threads";
	        // Default value, also replaced by those initializers.
	        Value = "Value";
        }

	    #region Properties

	    /// <inheritdoc />
        public string Line { get; set; }
        
        /// <inheritdoc />
        public string Value { get; set; }

	    #endregion
    }
}
