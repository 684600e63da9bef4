/*
 * Keeps the app's records in one SQLite database file under the user's documents folder, using
 * static select, insert, update and delete helpers. Each call opens a new connection to that file,
 * makes sure the Download table exists, does its work, and disposes the connection when its using
 * block ends. No call depends on an earlier one having run. Exceptions never escape: a failed
 * select returns null and a failed write returns false, so callers must check the result. The
 * batch overloads put all their rows into one transaction.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FacebookDownloaderVideo.Services
{
    public static class DataService
    {
        #region Atributtes

        private static readonly string NameDB = "fbDownloadVideo";
        private static readonly string Path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        /// <summary>
        /// Despite its name, this is the full path of the database file: the documents folder
        /// joined with "fbDownloadVideo.db3".
        /// </summary>
        private static readonly string Directory = System.IO.Path.Combine(Path, $"{NameDB}.db3");
        /// <summary>
        /// Every method reassigns this field at the start of its using block. It refers to an open
        /// connection only inside that block, and to a disposed one afterwards.
        /// </summary>
        private static SQLiteConnection connection;
        #endregion Attributes

        #region Methods

        /// <summary>
        /// Relies on the caller's using block having already assigned connection. Only the Download
        /// table is created here, so selecting any other type finds no table unless it exists
        /// already, and then returns null through the catch.
        /// </summary>
        private static void CreateTables()
        {
            connection.CreateTable<Models.Download>();
        }

        /// <summary>
        /// Reads every row of the table named after T and filters the rows in memory. A null
        /// condition keeps every row. For example, GeneralSelect&lt;Download&gt;(d =&gt; d.IsExist)
        /// loads the whole table and then keeps the matching rows. An empty table gives an empty
        /// list, and any exception gives null.
        /// </summary>
        public static List<T> GeneralSelect<T>(Func<T, bool> condition = null)
        {
            try
            {
                using (connection = new SQLiteConnection(Directory))
                {
                    CreateTables();
                    // The mapping tells Query how to turn each row into an object of T. Query
                    // returns plain objects, which the foreach casts back to T.
                    var table = connection.GetMapping<T>();
                    // The table name is the type's name, which matches the table CreateTable makes
                    // for Download.
                    var item = connection.Query(table, $"SELECT * FROM {typeof(T).Name}");
                    List<T> items = new List<T>();
                    foreach (T i in item)
                    {
                        items.Add(i);
                    }
                    if (condition != null)
                    {
                        items = items.Where(condition).ToList();
                    }
                    return  items;
                }
            }
            catch
            {
                return null;
            }
        }

        public static bool GeneralInsert(object item)
        {
            try
            {
                using (connection = new SQLiteConnection(Directory))
                {
                    CreateTables();
                    connection.Insert(item);
                    return true;

                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Inserts every item inside one transaction and commits only after the loop has finished.
        /// One failing item therefore sends the method into the catch before Commit.
        /// </summary>
        public static bool GeneralInsert(IEnumerable<object> items)
        {
            try
            {
                using (connection = new SQLiteConnection(Directory))
                {
                    CreateTables();
                    connection.BeginTransaction();
                    foreach (object i in items)
                    {
                        connection.Insert(i);
                    }
                    connection.Commit();
                    return true;
                }
            }
            catch
            {
                // The using block has closed the connection, and closing it without Commit rolled the
                // transaction back.
                return false;
            }
        }

        /// <summary>
        /// sqlite-net matches the row to update by the item's primary key.
        /// </summary>
        public static bool GeneralUpdate(object item)
        {
            try
            {
                using (connection = new SQLiteConnection(Directory))
                {
                    CreateTables();
                    connection.Update(item);
                    return true;

                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Updates every item inside one transaction. Commit runs only when all items have been
        /// updated.
        /// </summary>
        public static bool GeneralUpdate(IEnumerable<object> items)
        {
            try
            {
                using (connection = new SQLiteConnection(Directory))
                {
                    CreateTables();
                    connection.BeginTransaction();
                    foreach (object i in items)
                    {
                        connection.Update(i);
                    }
                    connection.Commit();
                    return true;
                }
            }
            catch
            {
                // The using block has closed the connection, and closing it without Commit rolled the
                // transaction back.
                return false;
            }
        }


        /// <summary>
        /// sqlite-net deletes the row that has the item's primary key.
        /// </summary>
        public static bool GeneralDelete(object item)
        {
            try
            {
                using (connection = new SQLiteConnection(Directory))
                {
                    CreateTables();
                    connection.Delete(item);
                    return true;

                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes every item inside one transaction, committed only after the loop.
        /// </summary>
        public static bool GeneralDelete(IEnumerable<object> items)
        {
            try
            {
                using (connection = new SQLiteConnection(Directory))
                {
                    CreateTables();
                    connection.BeginTransaction();
                    foreach (object i in items)
                    {
                        connection.Delete(i);
                    }
                    connection.Commit();
                    return true;
                }
            }
            catch
            {
                // The using block has closed the connection, and closing it without Commit rolled the
                // transaction back.
                return false;
            }
        }
        #endregion Methods
    }
}
