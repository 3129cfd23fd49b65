namespace ILVSLib.TempTables
{
    // only imported by ProjectModuleMsrmnts2dUI.cs; nothing is taken from it
    public static class TempTablesNamespace
    {
    }
}
