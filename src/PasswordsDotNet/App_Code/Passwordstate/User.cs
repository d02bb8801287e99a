using System;

namespace Passwordstate
{
    public static class User
    {
        public static void UpdateLastLoginDate(string UserID)
        {
            DataFile.Save(data => DataFile.User(data, UserID).SetAttributeValue("LastLoginDate", DateTime.Now));
        }
    }
}
