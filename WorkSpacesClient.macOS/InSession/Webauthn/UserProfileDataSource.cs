/*
 * Table data source that copies the given profile strings into a public list. The row count is the
 * length of that list, and UserProfileDelegate reads each row's text from the same list.
 */
using AppKit;
using System;
using System.Collections.Generic;

namespace WorkSpacesClient.macOS.InSession.Webauthn
{
    public class UserProfileDataSource:NSTableViewDataSource
    {
        public List<String> userProfiles = new List<String>();

        public UserProfileDataSource(String[] userProfs)
        {
            // A null array makes this foreach throw. An empty array gives a table with zero rows.
            foreach(String profile in userProfs)
            {
                userProfiles.Add(profile);
            }
            
        }

        public override nint GetRowCount(NSTableView tableView)
        {
            return userProfiles.Count;
        }

    }
}
