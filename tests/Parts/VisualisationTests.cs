using System;
using System.IO;
using System.Linq;
using System.Text;
using PELTELOR.ElreVia.SQLite3;
using Xunit;

namespace Tests.Parts
{
    public class VisualisationTests
    {
        /// <summary>
        /// The web-visu cache's own statements through the SQLite wrapper: tables made in a batch,
        /// the version row and a visualization's XML stored through prepared statements, read back.
        /// </summary>
        [Fact]
        public void WebVisuCacheTablesAreWrittenAndReadThroughTheSQLiteWrapper()
        {
            string stDbFile = Path.Combine(Path.GetTempPath(), "visu-" + Guid.NewGuid().ToString("N") + ".webvisu.dbf");
            byte[] xml = Encoding.UTF8.GetBytes("<visualization name=\"Main\"/>");
            using (var conn = new SQLiteConnection(stDbFile))
            {
                conn.ExecuteBatch("CREATE TABLE visualization (projectid VARCHAR NOT NULL, visualobjectguid VARCHAR NOT NULL, " +
                    "visumgrguid VARCHAR NOT NULL, xmlfile BLOB, timestamp BIGINT, PRIMARY KEY (projectid, visualobjectguid, visumgrguid));");
                conn.ExecuteBatch("CREATE TABLE version (id BIGINT NOT NULL);");
                conn.PrepareStatement(string.Format("INSERT INTO version VALUES ({0})", 3)).Execute();
                var stmt = conn.PrepareStatement(string.Format("INSERT INTO visualization VALUES ('{0}', '{1}', '{2}', ?, {3});", "", "v1", "m1", 42));
                stmt.BindBlob(1, xml, () => { });
                stmt.Execute();

                using (ISQLiteResultSet rs = conn.ExecuteSql("SELECT id FROM version"))
                    Assert.Equal(3, FirstRow(rs).GetLongValue(0));
                using (ISQLiteResultSet rs = conn.ExecuteSql("SELECT xmlfile, timestamp FROM visualization WHERE projectid = '' AND visualobjectguid = 'v1' AND visumgrguid = 'm1'"))
                {
                    SQLiteResultRow row = FirstRow(rs);
                    Assert.Equal(xml, row.GetBlobValue(0));
                    Assert.Equal(42, row.GetLongValue(1));
                }
                using (ISQLiteResultSet rs = conn.ExecuteSql("SELECT id FROM version WHERE id = 4"))
                    Assert.False(rs.HasRows);
            }
            File.Delete(stDbFile);
        }

        /// <summary>The first row, read while the result set stands on it (as the cache reads).</summary>
        private static SQLiteResultRow FirstRow(ISQLiteResultSet rs)
        {
            var rows = rs.GetEnumerator();
            Assert.True(rows.MoveNext());
            return rows.Current;
        }

        [Fact]
        public void ABatchWithAFailingStatementIsRolledBack()
        {
            string stDbFile = Path.Combine(Path.GetTempPath(), "visu-" + Guid.NewGuid().ToString("N") + ".webvisu.dbf");
            using (var conn = new SQLiteConnection(stDbFile))
            {
                conn.ExecuteBatch("CREATE TABLE version (id BIGINT NOT NULL);");
                Assert.ThrowsAny<Exception>(() => conn.ExecuteBatch("INSERT INTO version VALUES (1);INSERT INTO missing VALUES (2)"));
                using (ISQLiteResultSet rs = conn.ExecuteSql("SELECT id FROM version"))
                    Assert.False(rs.HasRows);
            }
            File.Delete(stDbFile);
        }
    }
}
