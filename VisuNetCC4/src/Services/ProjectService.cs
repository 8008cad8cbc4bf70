/*
 * Keeps the single in-memory project that the UI binds to, and starts, loads, saves and edits it.
 * CurrentProject is created once and never replaced. New and loaded projects clear its lists and
 * refill them, so bindings to those lists stay valid. The current user and privileges live in
 * PrivilegeService, and the last project and user are recorded through ILastProjectService. Saving
 * serializes the project to XML and writes it AES-encrypted, the form ProjectLoader tries first.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using VisuNetCC4.CommunicationServices.Monitoring;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Interfaces;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;
using VisuNetCC4.Shared.Helper;
using System;

namespace VisuNetCC4.Services
{
    public class ProjectService : IRmDeviceLister
    {
        private readonly IMessenger _messenger;
        private readonly ILastProjectService _lastProjectService;
        private readonly PrivilegeService _privilegeService;

        /// <summary>
        /// Get-only: the same XmlProject instance is kept for the service's lifetime and is only
        /// cleared and refilled.
        /// </summary>
        public XmlProject CurrentProject { get; }
        public XmlUser CurrentUser => _privilegeService.CurrentUser;
        public string ProjectPath { get; private set; }


        public ProjectService(IMessenger messenger, ILastProjectService lastProjectService, PrivilegeService privilegeService)
        {
            // All three dependencies are required; a null one fails construction immediately.
            _messenger = messenger ?? throw new System.ArgumentNullException(nameof(messenger));
            _lastProjectService = lastProjectService ?? throw new System.ArgumentNullException(nameof(lastProjectService));
            _privilegeService = privilegeService ?? throw new System.ArgumentNullException(nameof(privilegeService));

            CurrentProject = new XmlProject();
            ProjectPath = string.Empty;


        }

        /// <summary>
        /// Leaves CurrentProject and all services null. Members that use them only work if a
        /// subclass overrides the virtual list properties or otherwise provides them.
        /// </summary>
        protected ProjectService()
        {
        }

        public int GetId()
        {
            return CurrentProject.GetId();
        }

        /* Datafacade */
        public virtual BindingListEx<XmlGroup> Groups => CurrentProject.Groups;
        public virtual BindingListEx<XmlDynamicGroup> DynamicGroups => CurrentProject.DynamicGroups;
        public virtual BindingListEx<XmlRMDevice> Devices => CurrentProject.Devices;
        public virtual BindingListEx<XmlUser> Users => CurrentProject.Users;
        public virtual BindingListEx<XmlUserGroup> UserGroups => CurrentProject.UserGroups;

        public System.Guid CurrentProjectGuid
        {
            get { return CurrentProject.Guid; }
        }

        /* ProjectDataFacade */
        public void StartNewProject()
        {
            // The order matters. The user groups must exist before the administrator user is
            // created, because ChangeCurrentUser looks up the user's group with Single and throws
            // if it is missing.
            ClearAll();
            CreateDefaultGroups();
            CreateAdministratorUser();
            ProjectPath = string.Empty;

            _messenger.Send(new NewProjectCreatedMessage());
        }

        public void ClearAll()
        {
            // Each clear resets the id to 0 and assigns a fresh Guid.
            CurrentProject.Id = 0;
            CurrentProject.Guid = System.Guid.NewGuid();
            this.DynamicGroups.Clear();
            this.Devices.Clear();
            this.Groups.Clear();
            this.Users.Clear();
            this.UserGroups.Clear();
        }

        public void LoadProject(XmlProject project, XmlUser user, string fileName)
        {
            // The lists are emptied first so the loaded items replace, rather than join, the
            // previous project.
            ClearAll();

            LoadEverythingFromDeserializedDataService(project);
            // This runs after the refill because the user's UserGroupId must match a group of the
            // loaded project.
            ChangeCurrentUser(user);

            _lastProjectService.SetLastProject(fileName);
            _lastProjectService.SetLastUser(user.UserName);
            // The message is sent before ProjectPath is updated, so handlers still see the
            // previous path.
            _messenger.Send(new ProjectLoadedMessage() { FullName = fileName });

            ProjectPath = fileName;
        }

        public void SaveCurrentProjectToFile(FileInfo file)
        {
            Log.Debug(this, "Execute SaveToFile: " + file.FullName);

            try
            {
                using (var textWriter = new StringWriter())
                {
                    var xmlSerializer = new XmlSerializer(typeof(XmlProject));

                    var xmlWriterSettings = new XmlWriterSettings() { OmitXmlDeclaration = false, Indent = true };
                    var ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace keeps the serializer from
                    // writing its default xsi and xsd namespace declarations.
                    ns.Add(string.Empty, string.Empty);

                    var writer = XmlWriter.Create(textWriter, xmlWriterSettings);
                    xmlSerializer.Serialize(writer, CurrentProject, ns);
                    var text = textWriter.ToString();
                    // The file holds the AES-encrypted XML text, not readable XML.
                    File.WriteAllBytes(file.FullName, GetByteToWrite(text));

                    // The last project and ProjectPath are updated only after the write succeeds.
                    _lastProjectService.SetLastProject(file.FullName);
                    ProjectPath = file.FullName;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(this, "Could not Save DataService to File", ex);
                // Every failure is logged and rethrown wrapped, so callers must handle the
                // exception.
                throw new System.Exception("Could not Save to File", ex);
            }
        }

        public void AddGroup(XmlGroup group)
        {
            Log.Debug(this, "AddGroup: " + group.Name);
            Groups.Add(group);
        }

        public void DeleteGroup(XmlGroup group)
        {
            Log.Debug(this, "DeleteGroup: " + group.Name);
            // Devices and subgroups in the deleted group are moved to the root, id 0, so none is
            // left pointing at a missing group.
            foreach (var device in Devices)
            {
                if (device.ParentGroupId == group.Id)
                {
                    device.ParentGroupId = 0;
                }
            }
            foreach (var subgroup in Groups)
            {
                if (subgroup.ParentGroupId == group.Id)
                {
                    subgroup.ParentGroupId = 0;
                }
            }
            // The removed group itself is also reset to the root before it leaves the list.
            group.ParentGroupId = 0;
            Groups.Remove(group);
        }

        public void AddDynamicGroup(XmlDynamicGroup dynamicGroup)
        {
            Log.Debug(this, "AddDynamicGroup: " + dynamicGroup.Name);
            this.DynamicGroups.Add(dynamicGroup);
        }

        public void DeleteDynamicGroup(XmlDynamicGroup dynamicGroup)
{
            Log.Debug(this, "DeleteDynamicGroup: " + dynamicGroup.Name);
            this.DynamicGroups.Remove(dynamicGroup);
        }

        /* User Management */

        public System.Collections.Generic.IList<XmlRMDevice> GetRmDevices()
        {
            // Returns a copy, so callers can enumerate it while Devices changes.
            return this.Devices.ToList();
        }

        /// <summary>
        /// The administrator is the user with id 0, as created by CreateAdministratorUser.
        /// </summary>
        public bool AdministratorUserHasPassword => this.AdministratorUser.HasPassword;

        public void ChangeCurrentUser(XmlUser user, bool shouldSetLastUser = true)
        {
            // Single throws when no group, or more than one group, has the user's UserGroupId. The
            // privileges are copied with ToList before being handed over.
            var privileges = this.UserGroups.Single(g => g.Id == user.UserGroupId).Privileges.ToList();
            _privilegeService.ChangeCurrentUser(user, privileges);

            // New projects and privilege refreshes pass false, so neither overwrites the recorded
            // last user.
            if (shouldSetLastUser)
                _lastProjectService.SetLastUser(user.UserName);
        }

        public void UpdateCurrentUserPrivileges()
        {
            // The user dialog replaces every user with a copy; the current user is the copy with its id.
            ChangeCurrentUser(this.Users.Single(u => u.Id == CurrentUser.Id), false);
        }

        /* Helperfunctions */

        private void LoadEverythingFromDeserializedDataService(XmlProject project)
        {
            CurrentProject.Guid = project.Guid;

            // Change events are suspended during the bulk refill. ResetBindings then raises one
            // reset per list instead of one event per item.
            DynamicGroups.RaiseListChangedEvents = false;
            Devices.RaiseListChangedEvents = false;
            Groups.RaiseListChangedEvents = false;
            Users.RaiseListChangedEvents = false;
            UserGroups.RaiseListChangedEvents = false;

            foreach (var rmDevice in project.Devices)
            {
                Devices.Add(rmDevice);
            }

            foreach (var dynamicGroup in project.DynamicGroups)
            {
                // Dynamic and ordinary groups go through the add methods, which also log each
                // name. Devices, users and user groups are added directly.
                AddDynamicGroup(dynamicGroup);
            }

            foreach (var group in project.Groups)
            {
                AddGroup(group);
            }

            foreach (var user in project.Users)
            {
                Users.Add(user);
            }

            foreach (var group in project.UserGroups)
            {
                UserGroups.Add(group);
            }

            // The project id is copied only after all lists are filled.
            CurrentProject.Id = project.Id;

            DynamicGroups.RaiseListChangedEvents = true;
            Devices.RaiseListChangedEvents = true;
            Groups.RaiseListChangedEvents = true;
            Users.RaiseListChangedEvents = true;
            UserGroups.RaiseListChangedEvents = true;

            DynamicGroups.ResetBindings();
            Groups.ResetBindings();
            Devices.ResetBindings();
            Users.ResetBindings();
            UserGroups.ResetBindings();
        }

        private void CreateDefaultGroups()
        {
            AddAdministratorGroup();
            AddDefaultUserGroup();
        }

        private void AddAdministratorGroup()
        {
            // Id 0 is the administrator group; CreateAdministratorUser gives its user UserGroupId
            // 0.
            XmlUserGroup xmlUserGroup = new XmlUserGroup(0) { Name = "Administrators" };
            AddAllPermissionsTo(xmlUserGroup);
            UserGroups.Add(xmlUserGroup);
        }

        private void AddDefaultUserGroup()
        {
            // Id 1 is an ordinary group with no privileges.
            UserGroups.Add(new XmlUserGroup(1) { Name = "Users" });
        }

        private void CreateAdministratorUser()
        {
            // Id 0 is the user that AdministratorUser finds. It is made current without recording
            // it as the last user.
            XmlUser user = new XmlUser(0) { UserName = "Administrator", UserGroupId = 0, UserType = UserType.LocalUser };
            Users.Add(user);
            ChangeCurrentUser(user, false);
        }

        /// <summary>
        /// Clears the group's privileges first, so the group ends with exactly one entry per
        /// Privilege enum value. ProjectLoader also calls this for the loaded admin group.
        /// </summary>
        public void AddAllPermissionsTo(XmlUserGroup userGroup)
        {
            userGroup.Privileges.Clear();
            foreach (var privilege in System.Enum.GetValues(typeof(Privilege)))
            {
                userGroup.Privileges.Add((Privilege)privilege);
            }
        }

        private XmlUser AdministratorUser => Users.SingleOrDefault(user => user.Id == 0);
        private static byte[] GetByteToWrite(string xmlText)
        {
            // Encrypts the serialized XML with the same AesEncryption helper that ProjectLoader
            // uses to decrypt.
            return AesEncryption.EncryptStringToBytes(xmlText);
        }
    }
}
