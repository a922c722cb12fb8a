/*
 * Checks the property-change notifications raised by DataViewModel and FileListItemViewModel with
 * xUnit facts. Record attaches a list to a view model's PropertyChanged before the writes under
 * test. The assertions then compare the exact order of names raised, including dependent names
 * such as bEnableUI and strConvertingProgress. Item builds list entries with only bCompleted set,
 * for the clear-completed tests.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xunit;

namespace EvvoZa.Tests
{
	// strConvertingProgress is never read here: it calls Application.Current, which Mono lacks.
	public class ViewModelTests
	{
		/// <summary>
		/// Subscribes at call time, so changes made earlier, such as setup adds to TSList, are not
		/// recorded.
		/// </summary>
		static List<string> Record(ViewModel vm)
		{
			List<string> names = new List<string>();
			vm.PropertyChanged += (sender, e) => names.Add(e.PropertyName);
			return names;
		}

		static FileListItemViewModel Item(bool bCompleted)
		{
			FileListItemViewModel item = new FileListItemViewModel();
			item.bCompleted = bCompleted;
			return item;
		}

		[Fact]
		public void ProcessingRaisesItselfAndEnableUI()
		{
			DataViewModel vm = new DataViewModel();
			Assert.True(vm.bEnableUI);
			List<string> names = Record(vm);

			vm.bProcessing = true;
			// The property's own name comes first, then bEnableUI, which tracks its inverse.
			Assert.Equal(new[] { "bProcessing", "bEnableUI" }, names);
			Assert.False(vm.bEnableUI);

			vm.bProcessing = false;
			Assert.True(vm.bEnableUI);
		}

		[Fact]
		public void CanClearCompletedWhenAnyItemIsCompleted()
		{
			DataViewModel vm = new DataViewModel();
			// A new, empty TSList has no completed item, so nothing can be cleared.
			Assert.False(vm.CanClearCompleted());

			vm.TSList.Add(Item(false));
			vm.TSList.Add(Item(true));
			List<string> names = Record(vm);
			Assert.True(vm.CanClearCompleted());
			Assert.True(vm.bCanClearCompleted);
			// Only one notification, bCanClearCompleted, is expected across both checks.
			Assert.Equal(new[] { "bCanClearCompleted" }, names);

			// A null TSList is expected to count as having no completed item rather than throw.
			vm.TSList = null;
			Assert.False(vm.CanClearCompleted());
			Assert.False(vm.bCanClearCompleted);
		}

		[Fact]
		public void StoppingRecomputesCanClearCompletedAndStartingDoesNot()
		{
			DataViewModel vm = new DataViewModel();
			vm.TSList.Add(Item(true));

			vm.bProcessing = true;
			// Starting processing leaves bCanClearCompleted false even with a completed item
			// present; only stopping recomputes it to true.
			Assert.False(vm.bCanClearCompleted);

			vm.bProcessing = false;
			Assert.True(vm.bCanClearCompleted);
		}

		[Fact]
		public void ProgressRaisesItselfAndConvertingProgress()
		{
			DataViewModel vm = new DataViewModel();
			List<string> names = Record(vm);

			vm.dbPercentage = 42.5;
			vm.strProcessingFileName = "a.ts";

			// Each write is followed by strConvertingProgress, so two assignments give four names.
			Assert.Equal(new[] { "dbPercentage", "strConvertingProgress", "strProcessingFileName", "strConvertingProgress" }, names);
			Assert.Equal(42.5, vm.dbPercentage);
			Assert.Equal("a.ts", vm.strProcessingFileName);
		}

		[Fact]
		public void SettingsHoldTheNewValueWhenRaised()
		{
			DataViewModel vm = new DataViewModel();
			Assert.Equal("0/0", vm.strConvertCount);
			List<string> seen = new List<string>();
			// Reads each property back through reflection while the event is raised, which shows
			// whether the new value was already stored.
			vm.PropertyChanged += (sender, e) => seen.Add(e.PropertyName + "=" + typeof(DataViewModel).GetProperty(e.PropertyName).GetValue(vm));

			vm.strTSFolder = "C:\\rec";
			vm.strMP4Path = "C:\\mp4";
			vm.strConvertCount = "1/3";

			Assert.Equal(new[] { "strTSFolder=C:\\rec", "strMP4Path=C:\\mp4", "strConvertCount=1/3" }, seen);
		}

		[Fact]
		public void TSListRaisesOnlyForAnotherCollection()
		{
			DataViewModel vm = new DataViewModel();
			List<string> names = Record(vm);

			// Reassigning the same collection instance raises nothing.
			vm.TSList = vm.TSList;
			Assert.Empty(names);

			ObservableCollection<FileListItemViewModel> list = new ObservableCollection<FileListItemViewModel>();
			vm.TSList = list;
			Assert.Equal(new[] { "TSList" }, names);
			Assert.Same(list, vm.TSList);
		}

		[Fact]
		public void FileListItemRaisesEachNameAndStoresEachApart()
		{
			FileListItemViewModel item = new FileListItemViewModel();
			List<string> names = Record(item);

			item.strFilePath = "a.ts";
			item.strSavePath = "a.mp4";
			item.eStatus = CONVERT_STATUS.COMPLETED;
			// Status and flags are stored apart: COMPLETED does not set bCompleted, and neither
			// flag changes eStatus or the other flag.
			Assert.False(item.bCompleted);
			item.bConverting = true;
			Assert.Equal(CONVERT_STATUS.COMPLETED, item.eStatus);
			item.bCompleted = true;
			Assert.True(item.bConverting);

			Assert.Equal(new[] { "strFilePath", "strSavePath", "eStatus", "bConverting", "bCompleted" }, names);
			Assert.Equal("a.ts", item.strFilePath);
			Assert.Equal("a.mp4", item.strSavePath);
		}
	}
}
