/*
 * Declares the contracts between the host frame, a project's domain object, and its views and
 * drawing controls. It also declares the enums that name mediator actions, UI actions, project
 * kinds and drawing modes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraTab;
using VectorDraw.Professional.vdObjects;
using HostServices;
using Activatar;
using exnLib;

namespace ILVSLib
{
    public enum ProjMdtrActions { ProjectUIAction, prjPanelDwgs, prjPanelWpnts, prjPanelVertAxis, GetRebarElmntChainUI, GetIfcModelListUI, GetIfcPnlUI, GetIfcProperties }

    public enum ProjectUIAction { EditCategories, EditData, EditParams, EditWBS, Export }

    public class ProjectUIActionPrms
    {
        public ProjectUIAction ActionId { get; set; }
        public Guid OperationId { get; set; }
    }

    public enum ProjectType { zeroIteration, iteration }

    public enum ProjectUISpec { prjSpecCurrent, prjSpec2d, prjSpecIfc, prjSpec2dIfc, prjSpecRebars, prjSpec2dRebars }

    /// <summary>
    /// Values are bits and combine: su2d | kIFC is 5.
    /// </summary>
    [Flags]
    public enum DrawingOperationMode { None = 0, su2d = 1, kRebars2d = 2, kIFC = 4 }

    public interface IProjectDomainExt
    {
        Guid ProjGID { get; }
        ProjectType ProjType { get; }
        /// <summary>
        /// The project's datastore services, as built by the Services class.
        /// </summary>
        Services Services { get; }
        IMainFrmOps MainFrmOps { get; }
        IProjectUI ProjUI { get; set; }
        IProjectDrawingsManagement ProjectDrawingsManagement { get; }
        object MdtrExec(ProjMdtrActions action, object prms = null, bool mustBeHandled = false);
    }

    // the host frame: main window of the program
    public interface IMainFrmOps
    {
        ProjectPanel Panels { get; }
        toXtraTab ViewsContainer { get; }
        bool IsDrawing { get; }
        object MainFrm { get; }
        AppearanceObject DefAppearance { get; }
        void SetDocsContainerPageFocus(XtraTabPage page, bool focused);
        void SetCurrentModule(string moduleName);
    }

    public interface IProjectDrawingsManagement
    {
        void PasteMeasurements(IDocMsrmnts2dCtrl from, IDocMsrmnts2dCtrl to, bool clearMsrmntFigures);
    }

    public interface IOperationModeBase
    {
        void EditMeasurement(string msrmntGID, Control owner);
    }

    public interface IMainCtrl
    {
        void DoActivate();
    }

    public interface IDocCtrl
    {
        vdDocument vdDoc { get; }
        bool FrmIsReadOnly { get; }
        /// <summary>
        /// The property is read-only, but the list itself is mutable; PasteMeasurements appends
        /// action names to it.
        /// </summary>
        List<string> m_ActionsList { get; }
    }

    public interface IDocMsrmnts2dCtrl : IDocCtrl
    {
        /// <summary>
        /// A drawing control that takes part in measurement paste; PasteMeasurements reads vdDoc
        /// and m_ActionsList from it through IDocCtrl.
        /// </summary>
        bool CopyFormVisibleMeasurements { get; set; }
        bool IsDrawing { get; }
        IOperationModeBase DrngOperations { get; }
        bool DoDocEvent(KeyEventArgs e);
    }

    public interface IProjectUI
    {
    }

    public interface IProjectModuleUI
    {
        lncModules ModuleSpec { get; }
        toXtraTab DocsContainer { get; }
        UserControl DocumentCtrl { get; }
        IOperationModeBase CurOperationModeBase { get; }
        ProjectPanel ActivePanel { get; }
        bool IsDrawing { get; }
        bool CloseDocPage(XtraTabPage tp);
        bool IsOnActivePanel(Control ctrl);
        bool DoDocEvent(KeyEventArgs e);
    }

    public interface IProjectModuleMsrmnts2dUI
    {
    }
}
