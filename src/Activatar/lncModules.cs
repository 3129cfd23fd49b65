namespace Activatar
{
    // the licensed modules of the product
    public enum lncModules { None, uiRibbon2D, lncModelLayoutMultiSheets, lncRebars2dMulti, lncIfcModels }
}
