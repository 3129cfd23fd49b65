/*
 * Describes the project's dock panels as bit flags, with a mask of all of them and a test for
 * whether a set holds a panel, the main form's resource name, two controller interfaces and the
 * shared BririzoDataStores instance.
 */
using System;

namespace exnLib
{
    [Flags]
    public enum ProjectPanel { None = 0, Drawings = 1, WaitingPoints = 2, VertAxisPanel = 4, RebarElmntChain = 8, ProjIfcProject = 16, Docs2d = 32, Props = 64 }

    public static class ProjectPanelsLib
    {
        public const ProjectPanel AllPanels = ProjectPanel.Drawings | ProjectPanel.WaitingPoints | ProjectPanel.VertAxisPanel | ProjectPanel.RebarElmntChain | ProjectPanel.ProjIfcProject | ProjectPanel.Docs2d | ProjectPanel.Props;

        public static bool PanelExists(ProjectPanel panels, ProjectPanel panel)
        {
            // Gives true only when every bit of panel is set in panels, so Drawings|Props holds
            // Props, and None is always found, since x & 0 is 0.
            return (panels & panel) == panel;
        }
    }

    public static class exnLibExt
    {
        public const string RsrcMainFrmName = "MainFrm";
    }

    public interface IRebarElmntCtrl
    {
        void Save(bool askUser);
    }

    public interface IIfcDocCtrl
    {
    }
}

namespace exnLib.exnServices
{
    using HostServices;

    public static class ExnAppServices
    {
        public static readonly BririzoDataStores ExnDataStores = new BririzoDataStores();
    }
}
