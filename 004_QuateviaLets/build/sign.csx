// Build step: writes sys/TransMRC.sig beside the built program, the installer's signature file that
// Util.VerifSignature checks at start. Same four files and the same ControlIntegrite.CalculVersion
// as Util.CalcCtlVersion. Run by Mono's csharp shell with TRANSMRC_OUTDIR set to the output folder.
string dir = System.IO.Path.GetFullPath(System.Environment.GetEnvironmentVariable("TRANSMRC_OUTDIR"));
string[] files = { "Quatevia.Lets.TransMRC.UI.exe", "Quatevia.Lets.TransMRC.Metier.dll", "sys/ref/datexp.ref", "sys/ref/finess.ref" };
for (int i = 0; i < files.Length; i++) files[i] = System.IO.Path.Combine(dir, files[i]);
System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "sys/TransMRC.sig"), "TransMRC;" + Quatevia.ePMSI.ControlIntegrite.CalculVersion(files) + "\r\n");
