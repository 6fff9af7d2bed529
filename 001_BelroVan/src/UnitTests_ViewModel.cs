/*
 * Shows a developer test screen on which each test fixture name from CRUnit_TestController becomes
 * one button cell tagged with that name. Pressing a cell runs that single test and reports the
 * outcome in a message box. A second command runs every test and shows the combined result text.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    public class UnitTests_ViewModel : ViewModel_Base
    {
        private CRUnit_TestController testcontroller;

        public UnitTests_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            testcontroller = new CRUnit_TestController();
            RefreshData();
        }

        public string ScreenTitle { get { return "Unit Testing"; } }

        public override void RefreshData()
        {
            // Cleared first, so calling RefreshData again replaces the fixture list instead of
            // adding to it.
            _cells.Clear();

            {
                System.Collections.Generic.List<string> fixtures = testcontroller.GetTestFixtures();
                foreach (string f in fixtures)
                {
                    CRCell_SingleLabelButton cell = new CRCell_SingleLabelButton();
                    // Every cell carries the same fixed title; only the label, which is the
                    // fixture name, differs between cells.
                    cell.title = "Title";
                    cell.label = f;

                    cell.ShowAccessory = true;
                    cell.ShowSeparator = true;
                    // The fixture name stored here is the tag that CRCell_PressedSingleTestButton
                    // receives and runs.
                    cell.Tag = f;
                    cell.WrapLabel = true;

                    this._cells.Add(cell);
                }
            }

        }

        public ICommand CRCell_PressedSingleTestButton
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (Tag) =>
                {
                    if (Tag is string)
                    {
                        string stringtag = Tag as string;
                        System.Console.WriteLine("Unit test: " + stringtag);
                        string results = RunTest(stringtag);

                        // Success is recognised only by this exact result string. Any other text,
                        // including an error message, is shown in full.
                        if (results.Equals("Test Succeeded"))
                        {
                            await navigationState.navigationCoordinator.DisplayMessage("Success", "Unit Test succeeded", "Ok");
                        }
                        else
                        {
                            await navigationState.navigationCoordinator.DisplayMessage("Unit Tests Results", results, "Ok");
                        }
                    }
                });
            }
        }

        public ICommand CRCell_PressedButton1
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (Tag) =>
                {
                    string results = RunTests();

                    await navigationState.navigationCoordinator.DisplayMessage("Unit Tests Results", results, "Ok");
                });
            }
        }

        public string RunTest(string testName)
        {
            // Waits synchronously on the controller's task, so the calling thread is held until
            // the test finishes.
            return testcontroller.RunTest(testName).GetAwaiter().GetResult(); ;
        }

        public string RunTests()
        {
            // Returns the controller's result text for the whole run; CRCell_PressedButton1 shows
            // it unchanged.
            return testcontroller.RunAllTests();
        }
    }

}
