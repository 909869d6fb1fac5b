/*
 * Drives the whole application through the host with typed key lines, then checks the printed rows
 * and the view model they edited. Run keeps the view model from the root visual's DataContext and
 * cuts each printed line to its last two cells. Index 0 is the header and 1 to 100 the first rows,
 * so rows printed after each key line start at index 101.
 */
using System;
using System.IO;
using SilverlightApplication14.Host;
using Xunit;

namespace SilverlightApplication14.Tests
{
    // One class: its tests share the console and the dispatcher, so they take turns.
    public class PageTests
    {
        MainViewModel model;

        // The Active and Approved cells of each line that the host prints.
        string[] Run(string input)
        {
            App app = new App();
            StringWriter output = new StringWriter();
            Program.Run(app, new StringReader(input), output);
            this.model = (MainViewModel)app.RootVisual.DataContext;
            // Output ends with a newline, so the split's last piece is empty and dropped; the last
            // 9 characters are the Active and Approved cells, such as "[x] | [x]".
            return Array.ConvertAll(output.ToString().Split('\n')[..^1], line => line.Substring(line.Length - 9));
        }

        [Fact]
        public void StartShowsTheUsersWithTheirCheckboxes()
        {
            string[] lines = this.Run("");

            Assert.Equal(101, lines.Length);
            Assert.Equal(new[] { "[x] | [x]", "[ ] | [ ]", "[ ] | [x]", "[x] | [ ]" }, lines[1..5]);
        }

        [Fact]
        public void SpaceBeginsTheActiveEditAndTogglesItEnterWritesItAndTextCellsIgnoreSpace()
        {
            string[] lines = this.Run("0 Active Space\n0 Active Space\n0 Active Enter\n2 UserName Space");

            // The first Space starts the edit showing the old value, the second toggles it, and
            // Enter writes it back; the UserName line matches row 2's first print, lines[3].
            Assert.Equal(new[] { "<x> | [x]", "< > | [x]", "[ ] | [x]", lines[3] }, lines[101..]);
            Assert.False(this.model.Data[0].Active);
        }

        [Fact]
        public void ApprovedIsEditedThroughTheConverterOnlyAfterF2()
        {
            string[] lines = this.Run("1 Approved Space\n1 Approved F2\n1 Approved Space\n1 Approved Enter");

            Assert.Equal(new[] { "[ ] | [ ]", "[ ] | < >", "[ ] | <x>", "[ ] | [x]" }, lines[101..]);
            Assert.Equal("0", this.model.Data[1].Approved);
        }

        [Fact]
        public void AnErrorInTheInputIsReportedToThePage()
        {
            TextWriter error = Console.Error;
            StringWriter page = new StringWriter();
            Console.SetError(page);
            // The FormatException from "x" reaches the page text captured from Console.Error, and
            // the following key line still runs.
            string[] lines = this.Run("x Active Space\n4 Active Space");
            Console.SetError(error);

            Assert.Equal("< > | [x]", lines[101]);
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application The input string 'x'", page.ToString());
        }

        [Fact]
        public void TheConverterShowsOneAsUncheckedAndWritesItBack()
        {
            NumberToBooleanConverter converter = new NumberToBooleanConverter();

            Assert.Equal(false, converter.Convert("1", null, null, null));
            Assert.Equal(true, converter.Convert("0", null, null, null));
            Assert.Equal("1", converter.ConvertBack(false, null, null, null));
            Assert.Equal("0", converter.ConvertBack(true, null, null, null));
        }
    }
}
