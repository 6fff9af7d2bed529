/*
 * Lazily builds one shared data context for unit tests: on first access it deletes and recreates
 * the test data directory, creates a user database and a file sync database there for testuser1,
 * and wraps them in a CRDataContext.
 */
using RenraTec.Models;
using RenraTec.Models.Messaging;
using SQLite;
using System;
using Xamarin.Essentials;

namespace BelroVan
{
    public static class Models_UnitTest_Setup
    {
        static CRDataContext dataContext = null;
        static UserDatabase userDatabase = null;

        public static CRDataContext DataContext
        {
            get
            {
                if (Models_UnitTest_Setup.dataContext == null)
                {
                    // create the data directory
                    if (System.IO.Directory.Exists(Global.dataUnitTestDirectory))
                    {
                        // The recursive delete means each fresh setup starts from empty databases.
                        System.IO.Directory.Delete(Global.dataUnitTestDirectory, true);
                    }
                    System.IO.Directory.CreateDirectory(Global.dataUnitTestDirectory);

                    // create a new database
                    NavigationState navigationState = new NavigationState();
                    userDatabase = new UserDatabase("testuser1", navigationState, Global.dataUnitTestDirectory);
                    userDatabase.createDatabase(false);
                    FileSyncDatabase fileSyncDatabase = new FileSyncDatabase("testuser1", navigationState, Global.dataUnitTestDirectory);
                    fileSyncDatabase.createDatabase();

                    // Create a data context
                    Models_UnitTest_Setup.dataContext = new CRDataContext(null, Guid.Empty, userDatabase, fileSyncDatabase);
                }
                return Models_UnitTest_Setup.dataContext;
            }

        }

        public static UserDatabase UserDatabase 
        { 
            get 
            {
                if (userDatabase == null)
                {
                    // Reading DataContext forces the lazy setup, which fills userDatabase as a
                    // side effect.
                    var d = DataContext;
                }
                return userDatabase;
            } 
        }

        public static void Reset()
        {
            // Only clears the context; userDatabase stays set, and the next DataContext access
            // wipes the directory and creates new databases.
            Models_UnitTest_Setup.dataContext = null;
        }
    }
}
