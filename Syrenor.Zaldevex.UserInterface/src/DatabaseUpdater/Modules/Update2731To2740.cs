/*
 * Moves the database from version 2731 to 2740 in five reported steps over one OleDb connection.
 * It widens sys_configs.Value and changes CLV_CATEGORIES.DURATION to a decimal. It then adds three
 * system category types and twelve category colours where they are missing, and runs two stored
 * procedures that generate default statuses and categories. Each step ends in an OnStepExecuted
 * call, so the total matches StepCount. Statements run in source order on the shared connection,
 * and the version is written only after the connection block finishes without an exception.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Lib.Common.Extensions;

#endregion

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    public class Update2731To2740 : BaseUpdateModule
    {
        #region Constructors

        public Update2731To2740(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository) { }

        #endregion

        #region Misc

        public override int VersionNoFrom
        {
            get { return 2731; }
        }

        public override string VersionNoTo
        {
            get { return "2740"; }
        }

        /// <summary>
        /// Five, one for each OnStepExecuted call in UpdateMethod: the two ALTERs, the category
        /// types block, the colours block and the generator block. Adding or removing a step means
        /// changing this number too.
        /// </summary>
        public override int StepCount
        {
            get { return 5; }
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

                string query;

                // Same statement as the one step of Update2730To2731, run again here as the first
                // step of this module.
                query = @"alter table sys_configs modify (Value varchar(4000))";
                using (var cmd = new OleDbCommand(query, connection))
                {
                    cmd.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                // number(10,2) keeps at most ten digits, two of them after the decimal point, so
                // the largest value is 99999999.99 and 1.255 is stored rounded to two places.
                query = @"alter table CLV_CATEGORIES modify ( DURATION number(10,2))";
                using (var cmd = new OleDbCommand(query, connection))
                {
                    cmd.ExecuteNonQueryWithError();
                }
                OnStepExecuted(new EventArgs());

                #region Добавление служебной категории

                {
                    // The category type codes to add. Holding them as dynamic lets the loop read
                    // Value and Type from the anonymous objects in one list. All three entries use
                    // the type "system".
                    var lsCatTyps = new List<dynamic>
                                    {
                                        new {Value = "Single", Type = "system"},
                                        new {Value = "Team", Type = "system"},
                                        new {Value = "Age", Type = "system"},
                                    };

                    foreach (var lCatTyp in lsCatTyps)
                    {
                        // Looks the code up in the view V_CLV_CATEGORY_TYPES, so a code that is
                        // already present skips the insert branch.
                        query = @"
select count(*)
  from V_CLV_CATEGORY_TYPES t
 where t.cat_typ_code = :cat_typ
        ";
                        using (var cmd = new OleDbCommand(query, connection))
                        {
                            // The parameter has an empty name. OleDb binds parameters by position,
                            // so this single value fills the :cat_typ placeholder.
                            cmd.Parameters.AddWithValue("", lCatTyp.Value);
                            // ExecuteScalar on count(*) returns a row even when the count is 0, so
                            // the count itself decides whether the insert branch is reached.
                            var isDictExists = Convert.ToInt32(cmd.ExecuteScalar()) > 0;

                            if (!isDictExists)
                            {
                                query =
                                    $@" ( select max(t.clc_cat_typ) from CLV_CATEGORY_TYPES t ) ";
                                using (var cmdQuery = new OleDbCommand(query, connection))
                                {
                                    // Four values are bound in this order: the type code, its
                                    // type, the creation time in UTC and the user name "root".
                                    cmdQuery.Parameters.AddWithValue("", lCatTyp.Value);
                                    cmdQuery.Parameters.AddWithValue("", lCatTyp.Type);
                                    cmdQuery.Parameters.Add("", OleDbType.Date).Value = DateTime.UtcNow;
                                    cmdQuery.Parameters.AddWithValue("", "root");
                                    cmdQuery.ExecuteNonQueryWithError();
                                }
                            }
                        }
                    }
                    // Reported once after all three types, not once per type.
                    OnStepExecuted(new EventArgs());
                }
                #endregion

                #region Добавление служебных цветов

                {
                    // Each entry is a full INSERT with its red, green and blue components written
                    // into the text. The list order is the order in which the colours are checked
                    // and inserted.
                    var lsCatColors = new List<string>();
                    // The new CLC_CAT_COLOR_ID is computed inside the INSERT as max(CCC_CLR_CODE)
                    // + 1 at the moment the statement runs. On an empty table max yields NULL, so
                    // the sum is NULL as well.
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ), 205, 193, 194,  :p1  ,  :p2  )", Color.Lavender.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ), 255, 192, 203,  :p1  ,  :p2  )", Color.Pink.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ), 255,   0,   0,  :p1  ,  :p2  )", Color.Red.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ), 255, 255,   0,  :p1  ,  :p2  )", Color.Yellow.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ),   0,   0, 255,  :p1  ,  :p2  )", Color.Blue.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ),   0, 255,   0,  :p1  ,  :p2  )", Color.Green.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ), 255, 165,   0,  :p1  ,  :p2  )", Color.Orange.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ),  64, 224, 208,  :p1  ,  :p2  )", Color.Turquoise.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ), 128,   0, 128,  :p1  ,  :p2  )", Color.Purple.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ), 255, 215,   0,  :p1  ,  :p2  )", Color.Gold.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ), 255, 255, 255,  :p1  ,  :p2  )", Color.White.ToArgb()));
                    lsCatColors.Add(string.Format("Insert into CLV_CATEGORY_COLORS (CLC_CAT_COLOR_ID, CCC_RED, CCC_GREEN, CCC_BLUE, CLC_CREATEDATE, CLC_USERID) values ( ( select max(CCC_CLR_CODE) + 1 from clv_category_colors ),   0, 255,   0,  :p1  ,  :p2  )", Color.Lime.ToArgb()));

                    // Every entry is wrapped in the same PL/SQL block. The block counts matching
                    // rows into l_cnt and runs the INSERT only when that count is 0.
                    foreach (var CatColor in lsCatColors)
                    {
                        query = @"
declare l_cnt number;
  begin
    select count(*)
      into l_cnt
      from CLV_CATEGORY_COLORS t
     where t.ccc_clr_code  =  :p1 ;

    if ( l_cnt = 0 ) 
    then
    " +
                                CatColor +
                                @"    ; 
    end if;
end;
        ";
                        using (var cmd = new OleDbCommand(query, connection))
                        {
                            // Every colour block gets the same two positional values, in this
                            // order: the creation time in UTC and the user name "root".
                            cmd.Parameters.Add("", OleDbType.Date).Value = DateTime.UtcNow;
                            cmd.Parameters.AddWithValue("", "root");
                            cmd.ExecuteNonQueryWithError();
                        }
                    }
                    OnStepExecuted(new EventArgs());
                }
                #endregion

                #region Генерация статусов и категорий по умолчанию

                {
                    // Status generation runs before category generation. Both run on the same
                    // connection and count as one reported step.
                    query = @"
begin
    P_GENERATE_DEF_CAT_STATUSES(:p1, :p2); 
end;
        ";
                    using (var cmd = new OleDbCommand(query, connection))
                    {
                        // Each generator takes the creation time in UTC and the user name "root".
                        // The first generator runs with NoError, so a failure there does not stop
                        // the step, while a failure in the category generator below does.
                        cmd.Parameters.Add("", OleDbType.Date).Value = DateTime.UtcNow;
                        cmd.Parameters.AddWithValue("", "root");
                        cmd.ExecuteNonQueryNoError();
                    }

                    // Takes the same pair of positional values as the status generator. It reads
                    // UtcNow again, so its time can differ slightly from the one used above.
                    query = @"
begin
    P_GENERATE_DEF_CATEGORIES(:p1, :p2); 
end;
        ";
                    using (var cmd = new OleDbCommand(query, connection))
                    {
                        cmd.Parameters.Add("", OleDbType.Date).Value = DateTime.UtcNow;
                        cmd.Parameters.AddWithValue("", "root");
                        cmd.ExecuteNonQueryWithError();
                    }
                    // This is the fifth and last step. After it, the using block closes the
                    // connection before the version number is written.
                    OnStepExecuted(new EventArgs());
                }

                #endregion
            }

            // Обновление реквизита версии БД
            UpdateDatabaseVersion(VersionNoTo);
        }

        #endregion
    }
}
