/*
 * Drives the client's main shell view model end to end: loading the packaged stops and fares,
 * filtering stops, selecting a stop, choosing and compressing fare files, and the help and 3D
 * toggle commands. Every read and command goes through Ui.Run, so it executes on the dispatcher
 * thread that owns the view models. Ui.Eventually polls there for results that arrive later. File
 * choices are answered by replacing standard input with the lines a chooser would return, and text
 * output is caught by replacing standard output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using BingVis.SilverlightClient.GoogleTransit;
using Xunit;

namespace BingVis.SilverlightClient.Tests
{
    public class ClientTests
    {
        /// <summary>
        /// Copies the shown names on the UI thread, so the caller gets an array and never touches
        /// the live collection from the test thread.
        /// </summary>
        static string[] Names(MainShellViewModel shell)
        {
            return Ui.Run(() => shell.StopsList.Stops.Select(s => s.Stop.Name).ToArray());
        }

        /// <summary>
        /// Sets the filter text and runs the enter command with the given key in a single UI turn,
        /// so no other queued work runs between the two.
        /// </summary>
        static void Filter(MainShellViewModel shell, string filter, Key key)
        {
            Ui.Run(() => { shell.StopsFilter = filter; shell.FilterOnEnter.Execute(new KeyEventArgs(key)); });
        }

        /// <summary>
        /// After the expected list appears, the pause and the second read catch a late result from
        /// an earlier filter that would overwrite it.
        /// </summary>
        static void Shows(MainShellViewModel shell, params string[] names)
        {
            Ui.Eventually(() => shell.StopsList.Stops.Select(s => s.Stop.Name).SequenceEqual(names));
            Thread.Sleep(100);
            Assert.Equal(names, Names(shell));
        }

        /// <summary>
        /// Single demands exactly one fare entry at that time of day, so two entries in the same
        /// quarter hour would fail here.
        /// </summary>
        static decimal FareAt(MainShellViewModel shell, int hour, int minute)
        {
            return Ui.Run(() => shell.FaresList.Fares.Single(f => f.Time.TimeOfDay == new TimeSpan(hour, minute, 0)).Amount);
        }

        static void SelectStop(MainShellViewModel shell, string name)
        {
            Ui.Run(() => shell.StopsList.Stops.Single(s => s.Stop.Name == name).SelectStop.Execute(null));
        }

        [Fact]
        public void TheStartFillsTheStopsAndLoadsThePackagedFares()
        {
            var shell = Ui.StartedShell();

            var names = Names(shell);
            Assert.Equal(18, names.Length);
            Assert.Equal("Harvard Station", names[0]);
            Assert.Contains("Revere Beach Station", names);
            Assert.True(Ui.Run(() => shell.FaresList.LoadedCompressedFares));
            // With no stop selected, the fares list stays empty even though the compressed fares
            // are loaded.
            Assert.Empty(Ui.Run(() => shell.FaresList.Fares));
        }

        [Fact]
        public void StopsAreFilteredOnEnter()
        {
            var shell = Ui.StartedShell();
            var all = Names(shell);

            // Matching ignores letter case, so "PORT" finds Airport.
            Filter(shell, "PORT", Key.Enter);
            Shows(shell, "Airport Station");
            Filter(shell, "7015", Key.Enter);
            Shows(shell, "Boylston Station", "Arlington Station", "Copley Station");
            Filter(shell, "cambridge", Key.Enter);
            Shows(shell, "Harvard Station", "Central Sq Station", "Kendall/MIT Station");
            // A leading "$" keeps only stops that have fares, so Central Sq drops out of the
            // cambridge matches.
            Filter(shell, "$ cambridge", Key.Enter);
            Shows(shell, "Harvard Station", "Kendall/MIT Station");
            // With "$" at the end instead of the start, the filter matches no stop at all.
            Filter(shell, "malden$", Key.Enter);
            Shows(shell);
            // A line name lists that line's stops, in the order given here.
            Filter(shell, "blue", Key.Enter);
            Shows(shell, "Aquarium Station", "Maverick Station", "Airport Station", "Revere Beach Station");
            Filter(shell, "Orange", Key.Enter);
            Shows(shell, "Malden Station", "Wellington Station", "North Station", "Chinatown Station", "Back Bay Station");
            // A second filter started before the first one's matches arrive lists its own alone.
            Ui.Run(() =>
            {
                shell.StopsFilter = "blue";
                shell.FilterOnEnter.Execute(new KeyEventArgs(Key.Enter));
                shell.StopsFilter = "Orange";
                shell.FilterOnEnter.Execute(new KeyEventArgs(Key.Enter));
            });
            Shows(shell, "Malden Station", "Wellington Station", "North Station", "Chinatown Station", "Back Bay Station");

            // The empty filter brings the full list back on the UI thread, where the view reads it.
            var uiThread = Ui.Run(() => Thread.CurrentThread);
            var elsewhere = 0;
            // Counts property changes raised on any thread other than the UI thread; Interlocked
            // is used because such handlers would run alongside the test thread.
            PropertyChangedEventHandler changed = (s, e) => { if (Thread.CurrentThread != uiThread) Interlocked.Increment(ref elsewhere); };
            Ui.Run(() => shell.StopsList.PropertyChanged += changed);
            Filter(shell, "", Key.Enter);
            Shows(shell, all);
            Assert.Equal(0, elsewhere);

            var shown = Ui.Run(() => shell.StopsList.Stops);
            // Escape does not run the filter, so the stops collection stays the very same
            // instance.
            Filter(shell, "blue", Key.Escape);
            Assert.Same(shown, Ui.Run(() => shell.StopsList.Stops));
        }

        [Fact]
        public void ASelectedStopCentresTheMapAndShowsItsFares()
        {
            var shell = Ui.StartedShell();

            SelectStop(shell, "Harvard Station");

            // Selecting a stop centres the map on that stop's coordinates from the packaged stops
            // file.
            Assert.Equal(42.373362, Ui.Run(() => shell.CurrLatLong.Latitude));
            Assert.Equal(-71.118956, Ui.Run(() => shell.CurrLatLong.Longitude));
            Assert.Equal(402.50m, FareAt(shell, 8, 0));
            // The 8:15 quarter has an entry of zero, and the entries across the day add up to
            // 1020.35.
            Assert.Equal(0m, FareAt(shell, 8, 15));
            Assert.Equal(15.20m, FareAt(shell, 0, 30));
            Assert.Equal(1020.35m, Ui.Run(() => shell.FaresList.Fares.Sum(f => f.Amount)));

            MainShellViewModel early = null;
            Ui.Run(() =>
            {
                // This shell is made before its compressed fares load. The stop is selected
                // through a view model that is never handed to the shell, yet once the fares
                // arrive the shell shows that stop's fares.
                early = new MainShellViewModel();
                new TransitStopViewModel(new TransitStop { Name = "South Station", Latitude = 42.352271, Longitude = -71.055242 }).SelectStop.Execute(null);
                Assert.Empty(early.FaresList.Fares);
            });
            Ui.Eventually(() => early.FaresList.LoadedCompressedFares);
            Assert.Equal(512.30m, FareAt(early, 8, 0));
            Assert.Equal(40.80m, FareAt(early, 23, 45));
        }

        [Fact]
        public void AnotherCompressedFareFileIsLoadedFromTheChosenPath()
        {
            var shell = Ui.StartedShell();
            SelectStop(shell, "Harvard Station");
            var path = Path.Combine(Path.GetTempPath(), "bingvis-" + Guid.NewGuid().ToString("N") + ".txt");
            // The file holds two Harvard entries in the same 8:00 quarter and one South Station
            // entry.
            File.WriteAllText(path, "harvard,08/13/2009 08:00|7.25,08/13/2009 08:00|1.00\nsouth,08/13/2009 09:00|3.00\n");
            var loads = 0;
            Ui.Run(() => shell.FaresList.CompressedFareFileFinishedLoading += (s, e) => loads++);

            // A blank answer cancels the choice: no load finishes and the fares already shown stay
            // as they were.
            Console.SetIn(new StringReader("\n"));
            Ui.Run(() => shell.ShowCompressedFareFileSelector.Execute(null));
            Thread.Sleep(300);
            Assert.Equal(0, Ui.Run(() => loads));
            Assert.Equal(402.50m, FareAt(shell, 8, 0));

            // Loading the chosen file replaces the old fares. The two 8:00 entries, 7.25 and 1.00,
            // merge into one entry of 8.25, and the South Station line adds nothing for Harvard.
            Console.SetIn(new StringReader(path + "\n"));
            Ui.Run(() => shell.ShowCompressedFareFileSelector.Execute(null));
            Ui.Eventually(() => loads == 1);
            Assert.Equal(8.25m, FareAt(shell, 8, 0));
            Assert.Equal(8.25m, Ui.Run(() => shell.FaresList.Fares.Sum(f => f.Amount)));
        }

        [Fact]
        public void AChosenFareFileIsCompressedToTheChosenPlace()
        {
            var shell = Ui.StartedShell();
            var dir = Path.Combine(Path.GetTempPath(), "bingvis-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The fare file and its compressed file sit in the same fresh folder.
            var fares = Path.Combine(dir, "8-12-2009_fares.txt");
            var compressed = Path.Combine(dir, "8-12-2009_faresCompressed.txt");
            File.WriteAllLines(fares, new[] { "Time,Station,Card Type,Line,Amount",
                "\"8/12/2009 8:05:00 AM\",\"Park Street\",\"CharlieCard\",\"Red\",\"1.70\"",
                "\"8/12/2009 8:10:00 AM\",\"Park Street\",\"CharlieCard\",\"Green\",\"2.00\"",
                "\"8/12/2009 8:14:00 AM\",\"Harvard\",\"CharlieCard\",\"Red\",\"1.70\"" });
            var heard = new List<string>();
            var recipient = new object();
            // Listens on the app-wide mediator for compression progress and completion, recording
            // them in the order heard.
            AppMediator.Instance.Register<CompressionProgressEvent>(recipient, m => heard.Add("progress " + m.Content), true);
            AppMediator.Instance.Register<CompressionCompletedEvent>(recipient, m => heard.Add("completed"), true);
            try
            {
                // The two input lines answer the fare file chooser and then the saver, in that
                // order.
                Console.SetIn(new StringReader(fares + "\n" + compressed + "\n"));
                Ui.Run(() =>
                {
                    shell.ShowFareFileSelector.Execute(null);
                    shell.ShowCompressedFareFileSaver.Execute(null);
                    shell.CompressFareFile.Execute(new MainShellViewModel.CompressCommandArgs
                    {
                        FareFile = shell.SelectedFareFile,
                        CompressFile = shell.SelectedCompressFile
                    });
                });

                // The shell clears both chosen files when compression ends, and this wait watches
                // for that.
                Ui.Eventually(() => shell.SelectedFareFile == null && shell.SelectedCompressFile == null);
            }
            finally
            {
                // The mediator is shared by all tests, so the listener is removed even when the
                // wait fails.
                AppMediator.Instance.Unregister(recipient);
            }

            var messages = Ui.Run(() => heard.ToArray());
            Assert.Equal("completed", messages.Last());
            // Progress reaches 3, one count per data row, and completion is heard last.
            Assert.Contains("progress 3", messages);
            Assert.All(messages.Take(messages.Length - 1), m => Assert.StartsWith("progress", m));
            var eight = new DateTime(2009, 8, 12, 8, 0, 0);
            // Park Street's 1.70 and 2.00 fall in the 8:00 quarter and sum to 3.70; Harvard's
            // single 1.70 is in the same quarter.
            Assert.Equal(new[] { string.Format("park st.,{0:g}|3.70", eight), string.Format("harvard,{0:g}|1.70", eight) },
                File.ReadAllLines(compressed));
        }

        [Fact]
        public void HelpAboutAndThe3DBuildingsToggleAnswer()
        {
            var shell = Ui.Run(() => new MainShellViewModel());
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Ui.Run(() => shell.ShowBasicHelp.Execute(null));
                Ui.Run(() => shell.ShowAbout.Execute(null));
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Contains("Basic Help", output.ToString());
            Assert.Contains("Stops with $ indicate stops that show fares", output.ToString());
            Assert.Contains("Licensed under the Microsoft Public License (Ms-PL).", output.ToString());

            // The command sets Show3DBuildings to the opposite of its argument.
            Ui.Run(() => shell.ToggleShow3DBuildings.Execute(false));
            Assert.True(Ui.Run(() => shell.Show3DBuildings));
            Ui.Run(() => shell.ToggleShow3DBuildings.Execute(true));
            Assert.False(Ui.Run(() => shell.Show3DBuildings));
        }
    }
}
