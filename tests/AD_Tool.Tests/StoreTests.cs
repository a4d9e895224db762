/*
 * Round-trips one user and one group through the migrated SQLite tables, then checks how
 * excluded-user and excluded-group patterns match names.
 */
using AD_Tool.Config;
using AD_Tool.Database;
using AD_Tool.ExportDB;
using Xunit;

namespace AD_Tool.Tests
{
    public class StoreTests : WorkFolder
    {
        [Fact]
        public void MigratedSchemaRoundTripsUsersAndGroups()
        {
            // The schema must exist before the tables are used.
            DatabaseMigrations.MigrateAll();
            var user = new PDUser { userId = "taro", mail = "taro@example.com", familyName = "山田", firstName = "太郎", dn = "CN=taro,OU=Sales,DC=example,DC=com" };
            user.addIPAddress("10.0.0.0/8");
            var group = new PDGroup(PDGroup.Proc.Add, "sales", "CN=sales,OU=Sales,DC=example,DC=com");
            // The group holds one user member and one group member, so both member kinds are
            // stored and read back.
            group.AddMember(PDGroup.MemberType.User, "taro");
            group.AddMember(PDGroup.MemberType.Group, "tokyo");

            using (var dao = new SQLiteDao())
            {
                var users = new UserTable(dao);
                var groups = new GroupTable(dao);
                users.InsertUser(user);
                groups.InsertGroup(group);
                // The indexes are built after the rows are inserted.
                users.CreateIndexDN();
                groups.CreateIndexDN();

                Assert.Equal(user, users.GetUser("taro"));
                Assert.Equal(group, groups.GetGroup("sales"));
                Assert.Equal(new[] { "sales" }, groups.GetGroupNameList());
                Assert.Equal(new[] { "taro" }, users.GetSyncUser());
                // A second insert of the same user still leaves the role map with that user's
                // role.
                users.InsertUser(user);
                Assert.Equal(user.role, users.GetUserRoleMap()["taro"]);
            }
        }

        [Fact]
        public void ExcludedUsersAndGroupsMatchByWildcard()
        {
            // Matching uses the whole name: * matches any run of characters and ? matches exactly
            // one. So "tmp" fails tmp_*, "my_tmp_user" fails because the match must start at the
            // beginning, and "user12" fails user?.
            var excl = new ExclUsersGroups();
            excl.exclUsers.Add("admin");
            excl.exclUsers.Add("tmp_*");
            excl.exclUsers.Add("user?");
            excl.exclGroups.Add("*-old");

            Assert.True(excl.IsExclUser("admin"));
            Assert.True(excl.IsExclUser("tmp_user1"));
            Assert.False(excl.IsExclUser("administrator"));
            Assert.False(excl.IsExclUser("tmp"));
            Assert.False(excl.IsExclUser("my_tmp_user"));
            Assert.True(excl.IsExclUser("user1"));
            Assert.False(excl.IsExclUser("user12"));
            Assert.True(excl.IsExclGroup("sales-old"));
            // "*-old" must end the name, so "sales-older" does not match.
            Assert.False(excl.IsExclGroup("sales-older"));
            Assert.False(excl.IsExclGroup("sales"));
        }
    }
}
