/*
 * Holds the signed-in user and that user's set of privileges. It sends a UserChangedMessage
 * through the messenger whenever either one is replaced. ChangeCurrentUser or UpdatePrivileges
 * must run before HasPrivilege, because the set is null until then.
 */
using System.Collections.Generic;
using DevExpress.Mvvm;
using VisuNetCC4.Infrastructure;
using VisuNetCC4.Infrastructure.Messages;
using VisuNetCC4.Models;

namespace VisuNetCC4.Services
{
    public class PrivilegeService
    {
        private readonly IMessenger messenger;
        private ISet<Privilege> currentPrivileges;

        public XmlUser CurrentUser { get; private set; }

        public PrivilegeService(IMessenger messenger)
        {
            this.messenger = messenger;
        }

        public void ChangeCurrentUser(XmlUser user, IEnumerable<Privilege> privileges)
        {
            Log.Debug(this, "ChangeCurrentUser: " + user.UserName);
            CurrentUser = user;
            // The privileges are copied into a new HashSet, so duplicates collapse and later
            // changes to the caller's sequence do not reach this set.
            currentPrivileges = new HashSet<Privilege>(privileges);
            messenger.Send(new UserChangedMessage());
        }

        public void UpdatePrivileges(IEnumerable<Privilege> privileges)
        {
            // Only the privileges change and CurrentUser is kept. The same message is still sent,
            // so listeners re-check access.
            currentPrivileges = new HashSet<Privilege>(privileges);
            messenger.Send(new UserChangedMessage());
        }

        public bool HasPrivilege(Privilege privilege)
        {
            return currentPrivileges.Contains(privilege);
        }
    }
}
