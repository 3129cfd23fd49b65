/*
 * Typed notification messages and a process-wide registry that delivers them. Each message carries
 * a code from its enum, a project GID and an optional payload. NotificationsManager keeps clients
 * in one static list. SendNotification filters them by project GID, calls each matching client's
 * handler and combines the results.
 */
using System;
using System.Collections.Generic;

namespace ILVSLib
{
    public interface INotificationMessage
    {
        Guid ProjId { get; }
    }

    public interface INotificationClient
    {
        Guid NtfctnGroupId { get; }
        bool HandleNotification(INotificationMessage message);
    }

    public enum NotificationClientClass { nccBase }

    public enum ProjectViewNotificationCode { CloseView, WaitCursor, ActiveView, ActivateDocView, ProjectInImagesChanged, FocusWorkingPackage, pncPreModuleChange, pncPostModuleChange, pncRefreshProjectViews, pncShowMeasurementInDrawing, pncShowMeasurementProperties, pncUpdateAllDocuments }

    public enum ProjectDomainNotificationCode { ProjectDataChanged, ProjectCategoriesChanged, WPsTableChanged, AddedNewItemsToCostCenter }

    public enum ApplicationNotificationCode { NewProject, OpenProject, CloseProject }

    public enum DrawingNotificationCode { ClosingDrawing, ClosedDrawing }

    public class NotificationMessage<TCode> : INotificationMessage
    {
        public NotificationMessage(TCode code, Guid projId, object data)
        {
            Code = code;
            ProjId = projId;
            Data = data;
        }

        public TCode Code { get; private set; }
        public Guid ProjId { get; private set; }
        public object Data { get; private set; }
    }

    public class ProjectViewNotificationMessage : NotificationMessage<ProjectViewNotificationCode>
    {
        public ProjectViewNotificationMessage(ProjectViewNotificationCode code, Guid projId, object data) : base(code, projId, data) { }
    }

    public class ProjectDomainNotificationMessage : NotificationMessage<ProjectDomainNotificationCode>
    {
        public ProjectDomainNotificationMessage(ProjectDomainNotificationCode code, Guid projId, object data) : base(code, projId, data) { }
    }

    public class SheetNotificationMessage : NotificationMessage<DrawingNotificationCode>
    {
        public SheetNotificationMessage(DrawingNotificationCode code, Guid projId, SheetSpecNtfMsg spec) : base(code, projId, spec) { }
    }

    public class ApplicationNotificationMessage : NotificationMessage<ApplicationNotificationCode>
    {
        /// <summary>
        /// The project object is both the payload and the source of ProjId, so Proj returns it.
        /// </summary>
        public ApplicationNotificationMessage(ApplicationNotificationCode code, IProjectDomainExt proj) : base(code, proj.ProjGID, proj) { }

        public IProjectDomainExt Proj { get { return Data as IProjectDomainExt; } }
    }

    public class SheetSpecNtfMsg
    {
        public IMainCtrl DocCtrl { get; set; }
    }

    public class pncModulesInfo
    {
        public string CurrentModule { get; set; }
        public string PrevModule { get; set; }
    }

    public class pncRefreshViewsInfo
    {
        public bool IsIfcModel { get; set; }
    }

    public class pncFocusNodeInfo
    {
        public Guid WPId { get; set; }
    }
}

namespace ILVSLib.Notifications
{
    public static class NotificationsManager
    {
        /// <summary>
        /// One list for the whole process, shared by every project.
        /// </summary>
        static readonly List<INotificationClient> s_Clients = new List<INotificationClient>();

        public static void AddNotificationClient(INotificationClient client)
        {
            // Adding a client twice is ignored; Contains compares with the client's Equals.
            if (!s_Clients.Contains(client))
                s_Clients.Add(client);
        }

        public static void RemoveNotificationClient(INotificationClient client)
        {
            s_Clients.Remove(client);
        }

        // a message of a project reaches the clients of that project and the clients of no project
        public static bool SendNotification(INotificationMessage message)
        {
            bool ret = true;
            // A snapshot is walked, so a handler may add or remove clients during delivery; such
            // changes apply from the next send.
            foreach (INotificationClient client in s_Clients.ToArray())
                if (client.NtfctnGroupId == Guid.Empty || message.ProjId == Guid.Empty || client.NtfctnGroupId == message.ProjId)
                    ret &= client.HandleNotification(message);
            return ret;
        }
    }
}
