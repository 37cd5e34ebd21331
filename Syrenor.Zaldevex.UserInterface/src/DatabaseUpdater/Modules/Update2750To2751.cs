/*
 * Moves the database from version 2750 to 2751 in three reported steps on one OleDb connection. It
 * adds the CLC_IS_WAVE column to ABR.CLV_CATEGORIES. It then drops and recreates the foreign key
 * from CLV_CATEGORIES.CLC_SS_ID to SP_START_SETTINGS.SS_ID. Each statement in the two arrays is
 * followed by its own OnStepExecuted call, giving 1 + 2 = 3, which is the value of StepCount.
 */
#region

using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;

#endregion

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2750To2751 : BaseUpdateModule
    {
        #region Constructors

        public Update2750To2751(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository) { }

        #endregion

        #region Misc

        public override int VersionNoFrom
        {
            get { return 2750; }
        }

        public override string VersionNoTo
        {
            get { return "2751"; }
        }

        public override int StepCount
        {
            get { return 3; }
        }

        #endregion

        #region BaseUpdateModule implementation

        /// <summary>
        /// Метод обновления структуры базы данных
        /// </summary>
        public override void UpdateMethod()
        {
            using (var connection = new OleDbConnection(ConnectionString))
            {
                connection.Open();

                #region Нельзя дабавить два раза колонку.

                {
                    // NUMBER(20,4) holds up to sixteen digits before the decimal point and four
                    // after. The database rejects adding a column that already exists, as happens
                    // on a second run. This statement goes through ExecuteNonQueryNoError, unlike
                    // the foreign key statements below.
                    var queries = new[]
                                  {
                                      @"ALTER TABLE ABR.CLV_CATEGORIES ADD (CLC_IS_WAVE NUMBER(20,4))",
                                  };
                    foreach (var q in queries)
                    {
                        using (var cmd = new OleDbCommand(q, connection))
                        {
                            cmd.ExecuteNonQueryNoError();
                        }
                        OnStepExecuted(new EventArgs());
                    }
                }
                #endregion

                #region Переопределение связи таблиц CLV_CATEGORIES и SP_START_SETTINGS

                {
                    // The drop must come before the add because both statements use the name
                    // FK_CLV_CATEGORIES_SP_START_SETTING. ENABLE VALIDATE checks the existing
                    // rows, so the add fails if any CLC_SS_ID has no matching SS_ID.
                    var queries = new[]
                                  {
                                      @"
ALTER TABLE ABR.CLV_CATEGORIES DROP 
CONSTRAINT FK_CLV_CATEGORIES_SP_START_SETTING DROP INDEX",
                                      @"ALTER TABLE ABR.CLV_CATEGORIES ADD CONSTRAINT FK_CLV_CATEGORIES_SP_START_SETTING FOREIGN KEY ( CLC_SS_ID ) REFERENCES "
+ "\n"
+ "ABR.SP_START_SETTINGS ( SS_ID ) ENABLE VALIDATE"
+ "\n"
+"",
                                  };
                    foreach (var q in queries)
                    {
                        using (var cmd = new OleDbCommand(q, connection))
                        {
                            cmd.ExecuteNonQueryWithError();
                        }
                        OnStepExecuted(new EventArgs());
                    }
                }
                #endregion
            }

            // Обновление реквизита версии БД
            UpdateDatabaseVersion(VersionNoTo);
        }

        #endregion
    }
}
