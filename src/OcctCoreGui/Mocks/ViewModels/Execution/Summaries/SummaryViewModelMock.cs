/*
 * Fills a test summary with fixed settings such as memory used, cycles, thread count, data set,
 * instruction set, load type and mode, plus seven label-and-value rows and a CPU icon, so the
 * summary view can be previewed at design time.
 */
using System.Collections.ObjectModel;
using OcctCore.Interfaces.Models.Localization;
using OcctCore.Models.Tests;
using OcctCoreGui.Interfaces.ViewModels.Execution.Summaries;
using OcctCoreGui.Models.Icons;

namespace OcctCoreGui.Mocks.ViewModels.Execution.Summaries
{
    /// <summary>
    /// Mock version of <see cref="ISummaryViewModel"/>
    /// </summary>
    public class SummaryViewModelMock : ViewModelBaseMock,
	    ISummaryViewModel
    {
		/// <summary>
		/// Construction
		/// </summary>
        public SummaryViewModelMock()
        {
	        // Memory used is a ready-made string, not a number.
	        MemoryUsed = "8192 MB";
	        // The counts are plain integers for the views to display as they are.
	        Cycle = 3;
	        Iters = 4;
	        ThreadCount = 6;
	        // These settings are given as plain words instead of enum values.
	        DataSet = "Small";
	        InstructionSet = "AVX2";
	        LoadType = "Steady";
	        Mode = "Extreme";
	        Threads = "Advanced";
	        
	        // A collection expression builds an ObservableCollection with seven rows; each row's
	        // initializer runs after the row's own constructor and overwrites its default label
	        // and value.
	        ObservableCollection<ISummaryLineViewModel> lines =
	        [
		        new SummaryLineViewModelMock { Line = "SSE", Value = "SSE"},
		        new SummaryLineViewModelMock { Line = "Large", Value = "Large"},
		        new SummaryLineViewModelMock { Line = "Normal", Value = "Normal"},
		        new SummaryLineViewModelMock { Line = "Variable", Value = "Variable"},
		        new SummaryLineViewModelMock { Line = "224MB", Value = "224MB"},
		        new SummaryLineViewModelMock { Line = "1 Cycle(s)", Value = "1"},
		        new SummaryLineViewModelMock { Line = "1 Thread(s)", Value = "1"},
	        ];
		    // The read-only wrapper lets views read the rows but not change them through Lines,
		    // while still exposing the change events of the inner collection.
		    Lines = new ReadOnlyObservableCollection<ISummaryLineViewModel>(lines);
		    // The icon and name describe the test these rows belong to.
		    TestIcon = OcctIconKind.Cpu;
		    TestName = "Cpu";
        }

		#region Properties

		/// <inheritdoc />
		public ITranslator Translator { get; }
		
		/// <inheritdoc />
        public TestResult? TestResult { get; set; }
        
        /// <inheritdoc />
        public string MemoryUsed { get; }
        
        /// <inheritdoc />
        public int Cycle { get; }
        
        /// <inheritdoc />
        public int Iters { get; }
        
        /// <inheritdoc />
        public int ThreadCount { get; }
        
        /// <inheritdoc />
        public string DataSet { get; }
        
        /// <inheritdoc />
        public string InstructionSet { get; }
        
        /// <inheritdoc />
        public string LoadType { get; }
        
        /// <inheritdoc />
        public string Mode { get; }
        
        /// <inheritdoc />
        public string Threads { get; }
        
        /// <inheritdoc />
        public ReadOnlyObservableCollection<ISummaryLineViewModel>? Lines { get; }

		#endregion

	    #region Icons

	    /// <inheritdoc />
        public OcctIconKind TestIcon { get; }

	    #endregion

	    #region Texts

	    /// <inheritdoc />
        public string TestName { get; }

	    #endregion
    }
}
