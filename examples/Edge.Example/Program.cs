using System;
using System.IO;
using System.Linq;
using ZalraRia.Edge.Config;
using ZalraRia.Edge.Conversion;

// What the game layer does when it moves a single player over from an older mod: the file's name tells
// the source, its text is planned as an import, and the report is shown.
if (args.Length != 1)
{
    Console.Error.WriteLine("usage: Edge.Example <config file of an older mod>");
    return 2;
}

string name = Path.GetFileName(args[0]);
ImportSource? source = Enum.GetValues<ImportSource>().Cast<ImportSource?>()
    .FirstOrDefault(s => SourceImport.FileName(s.Value) == name);
if (source == null)
{
    Console.Error.WriteLine(name + " is not a config file Edge imports.");
    return 1;
}
if (!File.Exists(args[0]))
{
    Console.Error.WriteLine(args[0] + " does not exist.");
    return 1;
}

ImportPlan plan = SourceImport.Plan(source.Value, File.ReadAllText(args[0]), SessionFacts.SinglePlayer.IsAuthority);
Console.WriteLine(plan.Report());
return 0;
