/*
 * Runs the langSwitcher program as a separate dotnet process and checks how it rewrites the
 * supported-languages XML. The last language named on the command line becomes the only default
 * and is marked included. With no language file present, the run still exits 0 and writes nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

public class LangSwitcherTests
{
    const string LangFile = @"C:\IXVONO\Hot Folder Print Utility\Res\supported_langs.xml";

    static int Run(string folder, params string[] args)
    {
        // ArgumentList passes each argument as its own item, so no quoting is needed, and the
        // process runs in the test's temporary folder.
        var start = new ProcessStartInfo("dotnet") { WorkingDirectory = folder };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "langSwitcher.dll"));
        foreach (string arg in args)
            start.ArgumentList.Add(arg);
        using Process process = Process.Start(start);
        process.WaitForExit();
        return process.ExitCode;
    }

    static string NewFolder() => Directory.CreateTempSubdirectory("langSwitcher").FullName;

    /// <summary>
    /// The third case names two languages, and English, named last, is expected to win.
    /// </summary>
    [Theory]
    [InlineData("en-US", "english")]
    [InlineData("es-ES", "spanish")]
    [InlineData("en-US", "spanish", "english")]
    public void MakesTheLastNamedLanguageInstalledAndTheOnlyDefault(string expected, params string[] args)
    {
        string folder = NewFolder();
        // Booleans interpolate as True or False, which is why the checks below compare against the
        // text True.
        string Lang(string iso, bool isDefault, bool included) =>
            $"<lang><iso_name>{iso}</iso_name><default>{isDefault}</default><langIncluded>{included}</langIncluded></lang>";
        File.WriteAllText(Path.Combine(folder, LangFile),
            "<supported_langs>" + Lang("en-US", false, false) + Lang("es-ES", false, false) + Lang("fr-FR", true, true) + "</supported_langs>");

        Assert.Equal(0, Run(folder, args));

        var langs = XDocument.Load(Path.Combine(folder, LangFile)).Root.Elements("lang").ToList();
        Assert.Equal(new[] { expected }, langs.Where(l => (string)l.Element("default") == "True").Select(l => (string)l.Element("iso_name")));
        Assert.Equal("True", (string)langs.Single(l => (string)l.Element("iso_name") == expected).Element("langIncluded"));
    }

    [Fact]
    public void WritesNothingWhenTheLanguageFileIsAbsent()
    {
        string folder = NewFolder();

        Assert.Equal(0, Run(folder, "english"));
        Assert.Empty(Directory.EnumerateFileSystemEntries(folder));
    }
}
