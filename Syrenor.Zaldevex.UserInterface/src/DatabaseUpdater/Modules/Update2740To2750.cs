/*
 * Upgrades an Oracle schema from version 2740 to 2750 by running a fixed sequence of DDL and seed
 * statements over one OleDb connection inside UpdateMethod. It drops two procedures, adds timing
 * columns, replaces a result-generating procedure and creates a category status table with its
 * foreign key and views. It then adds a sort order to category types, fills it and indexes it,
 * upserts default statuses, adds two system category types and gathers table statistics. Each
 * block raises OnStepExecuted, and UpdateDatabaseVersion records "2750" only after the connection
 * block ends. The order matters because later statements use objects that earlier ones create.
 */
#region

using System;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.ExtensionMethods;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Lib.Common.Extensions;

#endregion

namespace Syrenor.Zaldevex.UserInterface.DatabaseUpdater.Modules
{
    /// <summary>
    /// Upgrade module from 2740 to 2750. StepCount of 15 must equal the number of OnStepExecuted
    /// calls in UpdateMethod, because progress is reported once per call.
    /// </summary>
    public class Update2740To2750 : BaseUpdateModule
    {
        #region Constructors

        /// <summary>
        /// The repository goes to the base class. The class declares no fields, so all of its work
        /// happens inside UpdateMethod.
        /// </summary>
        public Update2740To2750(ISysConfigRepository sysConfigRepository) : base(sysConfigRepository) { }

        #endregion

        #region Misc

        /// <summary>
        /// Equals "2740", the VersionNoTo of the 2731-to-2740 module, so the version numbers of the
        /// two modules line up.
        /// </summary>
        public override int VersionNoFrom
        {
            get { return 2740; }
        }

        /// <summary>
        /// This version is a string, while VersionNoFrom is an int. This string is the value passed
        /// to UpdateDatabaseVersion at the end of UpdateMethod.
        /// </summary>
        public override string VersionNoTo
        {
            get { return "2750"; }
        }

        /// <summary>
        /// The step total is a constant. The sort-order pass, the status upsert and the statistics
        /// loop each raise one step, however many rows or tables they touch.
        /// </summary>
        public override int StepCount
        {
            get { return 15; }
        }

        #endregion

        #region BaseUpdateModule implementation

        /// <summary>
        /// Метод обновления структуры базы данных
        /// </summary>
        public override void UpdateMethod()
        {
            // One connection serves every command in the method. No transaction is opened, so each
            // statement commits on its own, and Oracle DDL commits implicitly in any case. If a
            // statement throws, the earlier changes stay in the database and the exception leaves
            // before UpdateDatabaseVersion runs.
            using (var connection = new OleDbConnection(ConnectionString))
            {
                // The connection must be open before any OleDbCommand executes on it, because none
                // of the commands below opens it.
                connection.Open();

                // Holds the text of single statements. The blocks that run several statements keep
                // them in local arrays or in separate named query variables.
                string query;
                #region Удаление процедуры P_CLEAR_DEF_SEASON

                {
                    // Both procedures are dropped with WithError, so the step fails if either is
                    // already absent.
                    var queries = new[]
                                  {
                                      "DROP PROCEDURE \"P_CLEAR_DEF_SEASON\"",
                                      "DROP PROCEDURE \"P_CLEAR_DEFAULT_CATEGORY\""
                                  };
                    // The drops run in array order, each through its own command on the shared
                    // connection.
                    foreach (var q in queries)
                    {
                        // A new command is created for each statement and disposed as soon as it
                        // has run, so no command outlives its statement.
                        using (var cmd = new OleDbCommand(q, connection))
                        {
                            cmd.ExecuteNonQueryWithError();
                        }
                    }

                    // One progress step covers both drops together.
                    OnStepExecuted(new EventArgs());
                }

                #endregion

                #region Добавление полей LTM и LTT в таблицу TIMESTATS

                {
                    // Four text columns are added to M_TIMESTATS in one step; a rerun fails on the
                    // first column that already exists.
                    var queries = new[]
                                  {
                                      "ALTER TABLE \"M_TIMESTATS\" ADD (  LTM VARCHAR2(100 BYTE))",
                                      "ALTER TABLE \"M_TIMESTATS\" ADD (  LTT VARCHAR2(100 BYTE))",
                                      "ALTER TABLE \"M_TIMESTATS\" ADD (  CTM VARCHAR2(100 BYTE))",
                                      "ALTER TABLE \"M_TIMESTATS\" ADD (  CTT VARCHAR2(100 BYTE))",
                                  };
                    // LTM, LTT, CTM and CTT are added in that order, each by a separate ALTER.
                    // Columns added before a failing statement therefore remain in the table.
                    foreach (var q in queries)
                    {
                        using (var cmd = new OleDbCommand(q, connection))
                        {
                            cmd.ExecuteNonQueryWithError();
                        }
                    }
                    // The step is raised only after all four columns have been added.
                    OnStepExecuted(new EventArgs());
                }
                #endregion

                #region Добавление полей (BC_CHIPTIME, BC_CLOCKTIME) в таблицы CTM_BIBCHIP, CTM_IRLBIBCHIP

                {
                    // The command text is sent to the provider without trailing semicolons.
                    var queries = new[]
                                  {
                                      "ALTER TABLE CTM_BIBCHIP  ADD BC_CHIPTIME TIMESTAMP",
                                      "ALTER TABLE CTM_BIBCHIP  ADD BC_CLOCKTIME TIMESTAMP",
                                      "ALTER TABLE CTM_IRLBIBCHIP  ADD BC_CHIPTIME TIMESTAMP",
                                      "ALTER TABLE CTM_IRLBIBCHIP  ADD BC_CLOCKTIME TIMESTAMP",
                                  };
                    // Both timestamp columns go to CTM_BIBCHIP first and then to CTM_IRLBIBCHIP.
                    // Both tables end up with matching BC_CHIPTIME and BC_CLOCKTIME columns.
                    foreach (var q in queries)
                    {
                        using (var cmd = new OleDbCommand(q, connection))
                        {
                            cmd.ExecuteNonQueryWithError();
                        }
                    }
                    // Reported once for all four column additions.
                    OnStepExecuted(new EventArgs());
                }
                #endregion

                #region Переопределение процедуры P_GENERATE_CATEGORY_RESULT - добавлено формирование загаловка колонки "Age"

                {
                    // The CREATE OR REPLACE text is sent as a single statement. Quotes are doubled
                    // because of the verbatim string, and the procedure is created in the ABR
                    // schema.
                    query = @"
CREATE OR REPLACE PROCEDURE ABR.""P_GENERATE_CATEGORY_RESULT"" 
(
p_rsc_id            IN     NUMBER
, p_cc_id             IN     VARCHAR2
, p_cwc_id            IN     NUMBER
, p_cc_start_start    IN     TIMESTAMP
, p_cc_wave_number    IN     NUMBER      DEFAULT  15
, p_cc_isrank         IN     NUMBER      DEFAULT  1
, p_sts_code_dnf      IN     VARCHAR2    DEFAULT  '97'
, p_sts_code_dns      IN     VARCHAR2    DEFAULT  '96'
, p_sts_code_dsq      IN     VARCHAR2    DEFAULT  '98'
, p_gender_male_code  IN     VARCHAR2    DEFAULT  'M'
, p_gender_female_code IN     VARCHAR2    DEFAULT  'F'
, p_gender_male_id    IN     NUMBER
, p_gender_female_id  IN     NUMBER
)
AS
  l_prc_paces    VARCHAR2 (1000);
  l_prc_cpcs     VARCHAR2 (1000);
  l_prc_gps      VARCHAR2 (1000);
  l_prc_time     VARCHAR2 (1000);
  l_prc_special  VARCHAR2 (1000);
  l_prc_stb      VARCHAR2 (1000);
  l_prc_rtc      VARCHAR2 (1000);
  l_prc_mcf      VARCHAR2 (1000);
  l_pte_ids      VARCHAR2 (1000);
  l_pte_params   VARCHAR2 (4000);
  c_crlf         varchar2(2) := chr(13) || chr(10);
  c_wave_alias_prefix varchar2(30) := 'icc_';

BEGIN

/* Генерируем childs по категориям соревнования */
        update CP_COMP_CATS t
           set t.child = decode((select count(*) from CP_COMP_CATS t2 where t2.parent = t.ccc_id), 0, 0, 1)
         where t.ccc_cc_id = p_cc_id
        ;

/* Очищаем таблицу */
      with q as (
      select clevent1.*
            ,pe.pe_id
            ,pt.pt_distance
            ,ptrs.ptrs_id
            ,psh.psh_id
            ,colors.ccc_clr_code
      from (
            select
                ccc_id,
                cc_short_descr 
                ,ccc_cat_id
                ,ccc_parent
                ,ccc_descr
                ,ccc_number
                ,ccc_gender
                ,init_min_age
                ,init_max_age
                ,ccc_wave
                ,ccc_rules
                ,relay
                ,ccc_charge_org
                ,ccc_selfnom
                ,ccc_anonym
                ,ccc_prior
                ,ccc_team
                ,ccc_start_date
                ,ccc_cat_date
                ,gather_rule
                ,initial_wave_downage
                ,ccc_black
                ,ccc_gun
                ,ccc_arm
                ,ccc_vacant
                ,ccc_switches_min
                ,ccc_physical
                ,ccc_limitbeg
                ,ccc_limitend
                ,def_ptype
                ,ccc_pe_type
                ,ccc_ch_type
                ,ch_type
                ,ccc_ptrs_id
                ,def_ctype
                ,is_leader
                ,ccc_cc_id
                ,ccc_lap
                ,ccc_pt_id
                ,ccc_date_access_start
                ,ccc_date_access_end
                ,ccc_access_res_date
                ,case
                   when clevent.ccc_number = 1 then clevent.ccc_split + clevent.ccc_start_start
                   else case
                          when (select sk.sk_segment from sp_speed_keys sk where sk.sk_id = clevent.ccc_sk_id) ='start' then clevent.ccc_split + clevent.cc_start_date
                          else clevent.ccc_split + clevent.ccc_start_start
                        end
                   end as ccc_start
                ,case
                   when clevent.ccc_number = 1 then clevent.ccc_split + clevent.ccc_start_start
                   else case
                          when (select sk.sk_segment from sp_speed_keys sk where sk.sk_id = clevent.ccc_sk_id) <> 'start' then clevent.ccc_split + clevent.ccc_start_start
                          else clevent.ccc_split + clevent.cc_start_date
                        end
                   end as ccc_start_low_wave
                ,clevent.ccc_title
                ,clevent.ccc_ranked_title
                ,clevent.ccc_title_vip
                ,clevent.ccc_preview
                ,clevent.gender_id
                ,clevent.ccc_anonym_descr
                ,clevent.ccc_sk_id
                ,clevent.ccc_rsti
                ,clevent.ccc_ngroup
                ,clevent.ccc_s_method
                ,clevent.ccc_r_method
                ,clevent.ccc_alias
                ,clevent.ccc_pootniki -- add 4.03.2016

                ,NVL(rs.rsh_interim, st.ss_finish_interim_id) as rsh_interim
                ,osl.osl_uid 
                ,NVL(rs.rsh_var, osl.osl_id) as osl_id
                ,clevent.ccc_always_finish
                ,case
                  when clevent.ccc_id = 128 then 1
                  else 0
                 end as is_clevent2_scond_wave

            from           
            (
            select
                clc.clc_id as ccc_id
                ,clc.clc_short_descr as cc_short_descr 
                ,clc.clc_cat_id as ccc_cat_id
                ,clc.clc_parent as ccc_parent
                ,clc.clc_descr as ccc_descr
                ,clc.clc_number as ccc_number
                ,clc.clc_gender as ccc_gender
                ,clc.clc_min_age as init_min_age
                ,clc.clc_max_age as init_max_age
                ,clc.clc_wave as ccc_wave
                ,clc.clc_rules as ccc_rules
                ,clc.clc_relay as relay
                ,clc.clc_charge_org as ccc_charge_org
                ,clc.clc_selfnom as ccc_selfnom
                ,clc.clc_prior as ccc_prior
                ,clc.clc_table as ccc_team
                ,clc.clc_starttime as ccc_start_date
                ,clc.clc_date as ccc_cat_date
                ,case
                  when clc.ccc_rule_2 = 1 then '0'
                  when clc.ccc_rule_3 = 1 then '1'
                  when clc.ccc_rule_4 = 1 then '2'
                  when clc.ccc_rule_5 = 1 then '3'
                  when clc.ccc_rule_6 = 1 then '4'
                 end as gather_rule
                ,clc.ccc_shift as initial_wave_downage
                ,clc.ccc_cp_pdf as ccc_black
                ,clc.ccc_gun as ccc_gun
                ,clc.ccc_arm as ccc_arm
                ,clc.ccc_vacant as ccc_vacant
                ,clc.ccc_ch_min as ccc_switches_min
                ,clc.ccc_physical as ccc_physical
                ,clc.ccc_age_begin as ccc_limitbeg
                ,clc.ccc_age_end as ccc_limitend
                ,''  as def_ptype
                ,clc.ccc_chiptag as ccc_pe_type
                ,clc.ccc_chiptag as ccc_ch_type
                ,clc.ccc_regcheck as ch_type
                ,clc.ccc_chiptype as ccc_ptrs_id
                ,clc.ccc_pdf as def_ctype
                ,case
                    when clc.clc_parent is null or clc.clc_parent = 0 then 1
                    else 0
                 end  as is_leader
                ,clc.clc_cc_id as ccc_cc_id
                ,clc.clc_lap as ccc_lap
                ,clc.ccc_race as ccc_pt_id
                ,clc.ccc_optdate as ccc_date_access_start
                ,clc.ccc_optdate as ccc_date_access_end
                ,clc.ccc_optutddate as ccc_access_res_date
                ,case
                   when (NVL(clc.clc_split, 0) <> 0 and ccc.ccc_start_start is null  ) then
                       NVL(clc.clc_split, 0) +
                       NVL((select first_split_cat.ccc_start_start + NVL(first_split_cat.ccc_split, 0) from cp_comp_cats first_split_cat 
                             where first_split_cat.ccc_cc_id = clc.clc_cc_id and rownum = 1 ),p_cc_start_start)
                   else NVL(clc.clc_split, 0) + NVL(p_cc_start_start,0)
                 end as ccc_start_start

                /* последовательность стартов бежит согласно структуре категорий, но если внутри трансформации (split = 0) стоит - ccc_start_start, то указанное время ставим последним в последовательности*/
                /* состояние ccc для текущей итерации         - stt  */
                /* состояние ccc для предыдущей итерации      - stp  */  
                /*
                ,case
                   when (NVL(clc.clc_split, 0) <> 0 and ccc.ccc_start_start is null ) then
                          NVL(clc.clc_split, 0) + NVL((select NVL(max(stp.ccc_start_start),0) from cp_comp_cats stp where stp.ccc_cc_id = p_cc_id),p_cc_start_start)
                   else NVL(clc.clc_split, 0) + NVL(p_cc_start_start,0)
                end as ccc_start_start
                */

                ,clc.clc_title as ccc_title
                ,clc.ccc_caption as ccc_ranked_title
                ,clc.clc_diplom as ccc_title_vip
                ,clc.clc_preview as ccc_preview
                ,case 
                   when clc.clc_gender is null and clc.clc_double_list = 1  then p_gender_male_id
                   when clc.clc_gender <> 0 then clc.clc_gender
                   else clc.clc_gender
                  end as gender_id
                ,clc.ccc_anonym_descr
                ,(select sks.sk_id from SP_SPEED_KEYS sks where sks.sk_code = clc.ccc_sk_skkey)  /* ad. 4.03.2016  - но пока не используем */
                 as ccc_sk_id
                ,clc.ccc_result_info as ccc_rsti
                ,clc.clc_ngroup as ccc_ngroup
                ,clc.ccc_start_method as ccc_s_method
                ,clc.ccc_res_method as ccc_r_method
                ,case
                  when (
                        clc.clc_id = (select
                              clc_id from (select clc_id, clc_cc_id, clc_number, clc_date, clc_starttime, clc_parent, clc_wave, row_number() over (partition by clc_cc_id, clc_number, clc_wave over order by clc_date, clc_starttime) as rn from
                                      (
                                      select clc_id, clc_cc_id, clc_number, clc_date, clc_starttime, clc_parent, clc_wave from clv_categories
                                      where clc_parent <> 0 and clc_parent is not null
                                      and clc_cc_id = p_cc_id
                                      )
                                      order by clc_number, rn
                               ) where rn = 1 and clc_cc_id = p_cc_id and clc_number = 1
                        )
                       )
                  then 
                      (pck_generic_importer.fn_get_alias_by_category_title(
                      clc.clc_title
                      , c_wave_alias_prefix
                      , p_wave_order   => clc.clc_wave
                      , p_is_wave      => clc.is_wave
                      , p_is_simple_alias => 0
                      )
                      )
                  else 
                      (pck_generic_importer.fn_get_alias_by_category_title(
                      clc.clc_title
                      , c_wave_alias_prefix
                      , p_wave_order   => clc.clc_wave
                      , p_is_wave      => clc.is_wave
                      )
                      )
                  end
                 as ccc_alias
                
                ,0 as ccc_pootniki



                ,clc.clc_st_type
                ,clc.clc_ss_id
                ,clc.ccc_always_finish    /*  для компоновки категорий event2  */
                ,clc.clc_is_wave
                ,clc.ccc_pt_rsti
                ,clc.ce_rsti
                ,st.SS_START_START_ID
                ,st.ss_start_control_lines_id
                ,st.ss_ranking_scale_method_id
                ,st.ss_finish_interim_id

             from CLV_CATEGORIES clc left outer join
                 (select * from CP_COMP_CATS where CCC_CC_ID = p_cc_id) ccc
                  on (clc.clc_id = ccc.ccc_id)
                  left outer join SP_START_SETTINGS st on clc.CLC_CAT_ID = st.CLC_ID  /*  для компоновки категорий event2  */
             where clc.clc_cc_id = p_cc_id
             ) clevent 
      left outer join 
          (select distinct cwc_id, cwc_start_start 
           from CP_WAVE_CATS 
           where CWC_CC_ID = p_cc_id
           ) wc 
         on clevent.ccc_wave = wc.cwc_id
      left outer join CP_PERSONAL_EVENTS pe
         on ( pe.pe_code = clevent.ccc_pe_type   ) 
      left outer join CP_PERSONAL_TYPES pt
         on ( pt.pt_code = clevent.ccc_ch_type 
              and pt.pt_pe_id = pe.pe_id
             )
      left outer join CP_CHIP_TYPE_RESULT_SYSTEM ptrs
         on ( TO_CHAR(ptrs.ptrs_code) = clevent.ccc_ptrs_id
              and ptrs.ptrs_pt_id = pt.pt_id 
             )
      left outer join CP_START_HALLS as psh 
      
         on ( psh.psh_name = clevent.ccc_pootniki 
             )
      left outer join SP_RANKING_SCALES rs
        on (rs.rsh_uid )
      left outer join SP_RANKING_SCALING_METHODS messpt
        on (clevent.ccc_r_method = messpt.scale_method_code)
      left outer join SP_OUT_SPLIT_LISTS osl
        on clevent.clc_ss_id = osl.osl_uid
      left outer join SP_CLASS_COLORS colors
        on clevent.ccc_cat_id = colors.ccc_cat_id
    )
      update
      (select 
                 CP_COMP_CATS.CCC_ID as CP_COMP_CATS_CCC_ID                               /* ccc_id */
                ,CP_COMP_CATS.CCC_DESCR as CP_COMP_CATS_CCC_DESCR                         /* ccc_descr */
                ,CP_COMP_CATS.CCC_NUMBER as CP_COMP_CATS_CCC_NUMBER                       /* ccc_number */
                ,CP_COMP_CATS.CCC_START_START as CP_COMP_CATS_CCC_START_START             /* phase_0_time */
                ,CP_COMP_CATS.CCC_WAVE_NUMBER as CP_COMP_CATS_CCC_WAVE_NUMBER             /* ccc_wave_number */
                ,CP_COMP_CATS.CCC_ISRANK as CP_COMP_CATS_CCC_ISRANK                       /* ccc_isrank */
                ,CP_COMP_CATS.CCC_PARENT as CP_COMP_CATS_CCC_PARENT                       /* ccc_parent */
                ,CP_COMP_CATS.CC_ID as CP_COMP_CATS_CC_ID                                 /* cc_id */
                ,CP_COMP_CATS.CC_SHORT_DESCR as CP_COMP_CATS_CC_SHORT_DESCR               /* cc_short_descr */
                ,CP_COMP_CATS.CCC_CAT_ID as CP_COMP_CATS_CCC_CAT_ID                       /* ccc_cat_id */
                ,CP_STARTLIST_WAVES.SLW_ID as CP_STARTLIST_WAVES_SLW_ID                   /* slw_id */
                ,CP_STARTLIST_WAVES.SLW_DESCR as CP_STARTLIST_WAVES_SLW_DESCR             /* slw_descr */
                ,CP_STARTLIST_WAVES.SLW_WAVE_NUMBER as CP_STARTLIST_WAVES_SLW_WAVE_NUMBER /* slw_wave_number */
                ,CP_STARTLIST_WAVES.SLW_START_START as CP_STARTLIST_WAVES_SLW_START_START /* slw_start_start */
                ,CP_STARTLIST_WAVES.SLW_GENDER as CP_STARTLIST_WAVES_SLW_GENDER           /* slw_gender */
                ,CP_STARTLIST_WAVES.SLW_ISRANK as CP_STARTLIST_WAVES_SLW_ISRANK           /* slw_isrank */
                ,CP_STARTLIST_WAVES.SLW_CD_ID as CP_STARTLIST_WAVES_SLW_CD_ID             /* slw_cd_id */
                               
                ,CP_COMP_CATS.ccc_ccc_id as ccc_ccc_id                                       /* ccc_ccc_id     (ok) */
                ,CP_COMP_CATS.ccc_ccc_id as ccc_ccc_id_crr                                   /* ccc_ccc_id_crr (ok) */
                ,CP_COMP_CATS.ccc_ccc_id as ccc_ccc_id_fnl                                   /* ccc_ccc_id_fnl (ok) */
                ,CP_COMP_CATS.ccc_ccc_id as ccc_ccc_id_p                                     /* ccc_ccc_id_p   (ok) */
                ,CP_COMP_CATS.ccc_ccc_id as ccc_ccc_id_p2                                    /* ccc_ccc_id_p2  (ok) */
                ,CP_COMP_CATS.ccc_ccc_id as ccc_ccc_id_ps                                    /* ccc_ccc_id_ps  (ok) */
                ,CP_COMP_CATS.ccc_ccc_id as ccc_ccc_id_s1                                    /* ccc_ccc_id_s1  (ok) */
                ,CP_COMP_CATS.ccc_ccc_id as ccc_ccc_id_s2                                    /* ccc_ccc_id_s2  (ok) */
                ,CP_COMP_CATS.ccc_ccc_id as ccc_ccc_id_st                                    /* ccc_ccc_id_st  (ok) */
                                                                      
                ,CP_COMP_CATS.ccc_date as ccc_date_crr                                       /* ccc_date_crr */
                ,CP_COMP_CATS.ccc_date as ccc_date_fnl                                       /* ccc_date_fnl */
                ,CP_COMP_CATS.ccc_date as ccc_date_p                                         /* ccc_date_p */
                ,CP_COMP_CATS.ccc_date as ccc_date_p2                                        /* ccc_date_p2 */
                ,CP_COMP_CATS.ccc_date as ccc_date_ps                                        /* ccc_date_ps */
                ,CP_COMP_CATS.ccc_date as ccc_date_s1                                        /* ccc_date_s1 */
                ,CP_COMP_CATS.ccc_date as ccc_date_s2                                        /* ccc_date_s2 */
                ,CP_COMP_CATS.ccc_date as ccc_date_st                                        /* ccc_date_st */                              (ok)
                                                                         
                ,CP_COMP_CATS.ccc_date as ccc_datetime_crr                                   /* ccc_datetime_crr */
                ,CP_COMP_CATS.ccc_date as ccc_datetime_fnl                                   /* ccc_datetime_fnl */
                ,CP_COMP_CATS.ccc_date as ccc_datetime_p                                     /* ccc_datetime_p */
                ,CP_COMP_CATS.ccc_date as ccc_datetime_p2                                    /* ccc_datetime_p2 */
                ,CP_COMP_CATS.ccc_date as ccc_datetime_ps                                    /* ccc_datetime_ps */
                ,CP_COMP_CATS.ccc_date as ccc_datetime_s1                                    /* ccc_datetime_s1 */
                ,CP_COMP_CATS.ccc_date as ccc_datetime_s2                                    /* ccc_datetime_s2 */
                ,CP_COMP_CATS.ccc_date as ccc_datetime_st                                    /* ccc_datetime_st */                          (ok)
                                                                         
                ,CP_COMP_CATS.ccc_time as ccc_time_crr                                       /* ccc_time_crr */
                ,CP_COMP_CATS.ccc_time as ccc_time_fnl                                       /* ccc_time_fnl */
                ,CP_COMP_CATS.ccc_time as ccc_time_p                                         /* ccc_time_p */
                ,CP_COMP_CATS.ccc_time as ccc_time_p2                                        /* ccc_time_p2 */
                ,CP_COMP_CATS.ccc_time as ccc_time_ps                                        /* ccc_time_ps */
                ,CP_COMP_CATS.ccc_time as ccc_time_s1                                        /* ccc_time_s1 */
                ,CP_COMP_CATS.ccc_time as ccc_time_s2                                        /* ccc_time_s2 */
                ,CP_COMP_CATS.ccc_time as ccc_time_st                                        /* ccc_time_st */                              (ok)
                                                                                   
                ,PNT.PNT_ID as PNT_ID_CRR                                                    /* pnt_id_crr (ok) */
                ,PNT.PNT_ID as PNT_ID_FNL                                                    /* pnt_id_fnl (ok) */
                ,PNT.PNT_ID as PNT_ID_P                                                      /* pnt_id_p */
                ,PNT.PNT_ID as PNT_ID_P2                                                     /* pnt_id_p2 */
                ,PNT.PNT_ID as PNT_ID_PS                                                     /* pnt_id_ps */
                ,PNT.PNT_ID as PNT_ID_S1                                                     /* pnt_id_s1 */
                ,PNT.PNT_ID as PNT_ID_S2                                                     /* pnt_id_s2 */
                ,PNT.PNT_ID as PNT_ID_ST                                                     /* pnt_id_st */
                                                                                  
                ,PNT.PNT_NUM as PNT_NUM_CRR                                                  /* pnt_num_crr */
                ,PNT.PNT_NUM as PNT_NUM_FNL                                                  /* pnt_num_fnl */
                ,PNT.PNT_NUM as PNT_NUM_P                                                    /* pnt_num_p */
                ,PNT.PNT_NUM as PNT_NUM_P2                                                   /* pnt_num_p2 */
                ,PNT.PNT_NUM as PNT_NUM_PS                                                   /* pnt_num_ps */
                ,PNT.PNT_NUM as PNT_NUM_S1                                                   /* pnt_num_s1 */
                ,PNT.PNT_NUM as PNT_NUM_S2                                                   /* pnt_num_s2 */
                ,PNT.PNT_NUM as PNT_NUM_ST                                                   /* pnt_num_st */
                                                                                 
                ,PNT.PNT_ID as PNT_UID_CRR                                                   /* pnt_uid_crr */
                ,PNT.PNT_ID as PNT_UID_FNL                                                   /* pnt_uid_fnl */
                ,PNT.PNT_ID as PNT_UID_P                                                     /* pnt_uid_p */
                ,PNT.PNT_ID as PNT_UID_P2                                                    /* pnt_uid_p2 */
                ,PNT.PNT_ID as PNT_UID_PS                                                    /* pnt_uid_ps */
                ,PNT.PNT_ID as PNT_UID_S1                                                    /* pnt_uid_s1 */
                ,PNT.PNT_ID as PNT_UID_S2                                                    /* pnt_uid_s2 */
                ,PNT.PNT_ID as PNT_UID_ST                                                    /* pnt_uid_st */
                     
                ,CP_COMP_CATS.CCC_INITIAL_WAVE_DOWNAGE as CCC_INITIAL_WAVE_DOWNAGE        /* rcs_init_wave_downage */
                ,CP_WAVE_CATS.CWC_WAVE_RANKED as CWC_WAVE_RANKED                          /* rcs_wave_ranked */
                
                ,decode(CP_COMP_CATS.ccc_black, 1, 1, CP_COMP_CATS.ccc_is_ts ) 
                 as rcs_is_nested_group_time                                              /* rcs_is_nested_group_time */

                ,NVL(CP_WAVE_CATS.CWC_WAVE_FEMALE,0) as rcs_gender_id /* rcs_gender_id */
                ,l_prc_paces as prc_paces    /* prc_paces */
                ,l_prc_cpcs as prc_cpcs      /* prc_cpcs */
                ,l_prc_gps as  prc_gps       /* prc_gps */
                ,l_prc_time as prc_time      /* prc_time */
                ,l_prc_special as  prc_special  /* prc_special */
                ,l_prc_stb as prc_stb        /* prc_stb */
                ,l_prc_rtc as prc_rtc        /* prc_rtc */
                ,l_prc_mcf as prc_mcf        /* prc_mcf */
                                             
                ,CP_COMP_CATS.ccc_descr as rcs_user_descr             /* rcs_user_descr */
                ,CP_COMP_CATS.ccc_catkz_cat_code as rcs_user_cat_code /* rcs_user_cat_code */
                ,CP_COMP_CATS.ccc_prior as rcs_prior                  /* rcs_prior */
                ,CP_COMP_CATS.ccc_team as rcs_team                    /* rcs_team */
                ,CP_COMP_CATS.ccc_start_date as rcs_comp_date         /* rcs_comp_date */
                ,CP_COMP_CATS.ccc_ss_id as rcs_ss_id                  /* rcs_ss_id */
                ,l_pte_ids as pte_ids                /* pte_ids */
                ,l_pte_params as pte_params          /* pte_params */
                 
                ,CP_CATEGORY_COLORS.RED as red
                ,CP_CATEGORY_COLORS.GREEN as green
                ,CP_CATEGORY_COLORS.BLUE as blue
                       
      from 
      (
      select 
       fr.ccc_id
       ,fr.cp_comp_cats_ccc_descr                              
       ,to_char(to_number(fr.cp_comp_cats_ccc_number)) as cp_comp_cats_ccc_number
       ,case 
         when fr.ccc_start_start is not null then
           fr.ccc_start_start 
         else 
           DATE '1970-01-01' 
        end as cp_comp_cats_ccc_start_start
       ,fr.initial_wave_downage                           as cp_comp_cats_ccc_wave_number
       ,case when fr.ccc_number = 1 then 0 else 1 end     as cp_comp_cats_ccc_isrank
       ,NVL(fr.ccc_parent, 0)                             as cp_comp_cats_ccc_parent
       ,nvl(fr.cc_id,0) + NVL(icc_agg.icc_id,0)           as cp_comp_cats_cc_id
       /* ,icc.icc_id                                      as cp_comp_cats_cc_id */ 
       ,fr.cc_short_descr                                 as cp_comp_cats_cc_short_descr
       ,fr.ccc_cat_id                                     as cp_comp_cats_ccc_cat_id
       ,fr.ccc_id                                         as cp_startlist_waves_slw_id
       ,fr.ccc_title||' Wave '||fr.ccc_wave               as cp_startlist_waves_slw_descr
       ,case 
         when t.wave_lp_w# is not null then t.wave_lp_w#
         else fr.ccc_wave
        end                                               as cp_startlist_waves_slw_wave_number
       ,fr.ccc_start_start                                as cp_startlist_waves_slw_start_start
       ,fr.ccc_gender                                     as cp_startlist_waves_slw_gender
       ,cast(fr.ccc_number as voodoo.BOOLEANTYPE)         as cp_startlist_waves_slw_isrank
       ,cast(null as INT)                                 as cp_startlist_waves_slw_cd_id
       ,fr.ccc_parent                                     as ccc_ccc_id
       ,fr.ccc_parent                                     as ccc_ccc_id_crr
       ,fr.ccc_parent                                     as ccc_ccc_id_fnl
       ,fr.ccc_parent                                     as ccc_ccc_id_p
       ,fr.ccc_parent                                     as ccc_ccc_id_p2
       ,fr.ccc_parent                                     as ccc_ccc_id_ps
       ,fr.ccc_parent                                     as ccc_ccc_id_s1
       ,fr.ccc_parent                                     as ccc_ccc_id_s2
       ,fr.ccc_parent                                     as ccc_ccc_id_st
       ,trunc(fr.ccc_start)                               as ccc_date_crr
       ,trunc(fr.ccc_start)                               as ccc_date_fnl
       ,trunc(fr.ccc_start)                               as ccc_date_p
       ,trunc(fr.ccc_start)                               as ccc_date_p2
       ,trunc(fr.ccc_start)                               as ccc_date_ps
       ,trunc(fr.ccc_start)                               as ccc_date_s1
       ,trunc(fr.ccc_start)                               as ccc_date_s2
       ,trunc(fr.ccc_start)                               as ccc_date_st
       ,case 
        when fr.ccc_start is not null then fr.ccc_start
        else DATE '1970-01-01'
        end                                               as ccc_datetime_crr
       ,case 
        when fr.ccc_start is not null then fr.ccc_start
        else DATE '1970-01-01'
        end                                                as ccc_datetime_fnl
       ,case 
         when fr.ccc_start is not null then fr.ccc_start
         else DATE '1970-01-01'
        end                                                as ccc_datetime_p
       ,fr.ccc_start                                       as ccc_datetime_p2
       ,fr.ccc_start                                       as ccc_datetime_ps
       ,fr.ccc_start                                       as ccc_datetime_s1
       ,fr.ccc_start                                       as ccc_datetime_s2
       ,fr.ccc_start                                       as ccc_datetime_st
       ,fr.ccc_start                                       as ccc_time_crr
       ,fr.ccc_start                                       as ccc_time_fnl
       ,fr.ccc_start                                       as ccc_time_p
       ,fr.ccc_start                                       as ccc_time_p2
       ,fr.ccc_start                                       as ccc_time_ps
       ,fr.ccc_start                                       as ccc_time_s1
       ,fr.ccc_start                                       as ccc_time_s2
       ,fr.ccc_start                                       as ccc_time_st
       ,fr.ccc_initial_wave_downage                        as CCC_INITIAL_WAVE_DOWNAGE
       ,case when fr.clc_is_wave = 1 then 1 else 0 end     as CWC_WAVE_RANKED
       ,case when fr.ccc_gun = 1 or fr.ccc_team = 1 then 1 else 0 end as CCC_BLACK
       ,case when fr.ccc_black = 1 AND  fr.ccc_wave = 1 then #.TRUE else #.FALSE end as CCC_IS_TS
       ,case when fr.ccc_gender is not null and fr.ccc_gender <> 0 then fr.ccc_gender else p_gender_male_id end as CWC_WAVE_FEMALE
       ,translate(p_pe_ids, 'x' || p_pe_ids, 'x') as l_pe_ids
       ,translate(fr.ccc_sk_id, 'x' || fr.ccc_sk_id, 'x') as l_ptrs_ids 
       ,fr.ccc_descr                                      as ccc_descr
       /* ,'catkz_'|| substr(sys_guid(), 27)               as ccc_catkz_cat_code */
       ,fr.ccc_cat_id                                     as ccc_catkz_cat_code
       ,fr.ccc_prior
       ,fr.ccc_team
       ,fr.ccc_start_date
       ,fr.ccc_pe_type
       ,case 
        when fr.ccc_ch_type = '-1' AND (fr.ch_type = '5' OR fr.ch_type = '7') THEN '2'
        when fr.ccc_ch_type = '0' AND fr.ch_type='7' THEN '1'
        else fr.ccc_ch_type
        end ccc_ch_type
       ,fr.ccc_ngroup
       ,fr.ccc_ss_id
       ,fr.osl_uid
       ,fr.osl_id
       ,0 as distance_m
       ,fr.ptrs_id
       ,CWC_ID  as cwc_id
       ,fr.psh_id as psh_id

       ,fr.clc_title as ccc_title

       ,fr.ccc_ranked_title as ccc_ranked_title

       ,fr.ccc_sk_id as ccc_sk_id

       ,fr.ccc_rsti as ccc_rsti

       ,fr.CCC_ALWAYS_FINISH   /*  для компоновки категорий event2  */

       ,fr.clc_is_wave
       ,fr.ccc_pt_rsti
       ,fr.ce_rsti
       ,fr.SS_START_START_ID
       ,fr.ss_start_control_lines_id
       ,fr.ss_ranking_scale_method_id
       ,fr.ss_finish_interim_id
       ,t.wave_lp_w#
       ,fr.ccc_cat_id
       from 
       q fr left outer join 
         CP_WAVE_CATS wc
         on ( fr.ccc_cc_id = wc.cwc_cc_id
              and wc.cwc_gender = p_gender_male_id
              and wc.cwc_start_start = fr.ccc_start_start
              and wc.cwc_wave_number = fr.initial_wave_downage
              and fr.ccc_parent = wc.cwc_parent
            )
        --left outer join COMP_ITERATION_CATS icc
        --on (icc.icc_clc_uid = fr.ccc_id)
      left join (select t1.* from COMP_ITERATION_CATS t1 where t1.icc_clc_races = 1
                 ) icc_agg
      on fr.ccc_id = icc_agg.icc_clc_uid
      left join SCHEMA_BUILD_SETTINGS t on fr.ccc_cat_id = t.cat_id
    ) CP_COMP_CATS
    left outer join 
      (select * from CP_WAVE_CATS where cwc_cc_id =  p_cc_id 
              and  cwc_parent is not null) CP_WAVE_CATS
      on (CP_WAVE_CATS.CWC_ID = CP_COMP_CATS.cwc_id)
    left outer join 
    (
      select * from CP_STARTLIST_WAVES where slw_cc_id = p_cc_id
    ) CP_STARTLIST_WAVES
      on CP_COMP_CATS.ccc_id = CP_STARTLIST_WAVES.slw_id
    left outer join COMP_STARTLISTS cs
      on (cs.ccc_id = to_number(CP_COMP_CATS.ccc_id) and cs.cwc_id = NVL(to_number(CP_COMP_CATS.cwc_id), to_number(cs.cwc_id)))
    left outer join 
    (select 
     '' as pte_ids
     ,'' as pte_params
     from dual
    ) PTE
      on ( not exists(select 1 from dual where 1 <> 1))
    left outer join 
    (select pnt_id, pnt_num from CP_PERSONAL_NAMES where pnt_code = 'FINISH'
    ) PNT
      on ( not exists(select 1 from dual where 1 <> 1))
      left outer join (select category_color_id, red, green, blue, ccc_cat_id from V_CP_COMP_CATEGORY_COLORS) CP_CATEGORY_COLORS
      on CP_CATEGORY_COLORS.ccc_cat_id = CP_COMP_CATS.ccc_cat_id
      )
      set
         CP_COMP_CATS_CCC_ID                                          /* ccc_id */ 
                             = ccc_id
        ,CP_COMP_CATS_CCC_DESCR                                       /* ccc_descr */
                             = cp_comp_cats_ccc_descr
        ,CP_COMP_CATS_CCC_NUMBER                                      /* ccc_number */ 
                             = cp_comp_cats_ccc_number
        ,CP_COMP_CATS_CCC_START_START                       /* phase_0_time */ 
                             = cp_comp_cats_ccc_start_start
        ,CP_COMP_CATS_CCC_WAVE_NUMBER                                   /* ccc_wave_number */ 
                             = cp_comp_cats_ccc_wave_number
        ,CP_COMP_CATS_CCC_ISRANK                                     /* ccc_isrank */ 
                             = cp_comp_cats_ccc_isrank  
        ,CP_COMP_CATS_CCC_PARENT                                   /* ccc_parent */ 
                             = cp_comp_cats_ccc_parent
        ,CP_COMP_CATS_CC_ID                                                 /* cc_id */ 
                             = cp_comp_cats_cc_id
        ,CP_COMP_CATS_CC_SHORT_DESCR                                 /* cc_short_descr */ 
                             = cp_comp_cats_cc_short_descr
        ,CP_COMP_CATS_CCC_CAT_ID                                   /* ccc_cat_id */ 
                             = cp_comp_cats_ccc_cat_id
        ,CP_STARTLIST_WAVES_SLW_ID                                   /* slw_id */ 
                             = cp_startlist_waves_slw_id
        ,CP_STARTLIST_WAVES_SLW_DESCR                               /* slw_descr */ 
                             = cp_startlist_waves_slw_descr
        ,CP_STARTLIST_WAVES_SLW_WAVE_NUMBER                   /* slw_wave_number */ 
                             = cp_startlist_waves_slw_wave_number
        ,CP_STARTLIST_WAVES_SLW_START_START                   /* slw_start_start */ 
                             = cp_startlist_waves_slw_start_start
        ,CP_STARTLIST_WAVES_SLW_GENDER                             /* slw_gender */ 
                             = cp_startlist_waves_slw_gender
        ,CP_STARTLIST_WAVES_SLW_ISRANK                             /* slw_isrank */ 
                             = cp_startlist_waves_slw_isrank
        ,CP_STARTLIST_WAVES_SLW_CD_ID                                /* slw_cd_id */ 
                             = cp_startlist_waves_slw_cd_id
                               
        ,ccc_ccc_id                                                    /* ccc_ccc_id     (ok) */
                             = ccc_ccc_id
        ,ccc_ccc_id_crr                                                /* ccc_ccc_id_crr (ok) */
                             = ccc_ccc_id_crr
        ,ccc_ccc_id_fnl                                                /* ccc_ccc_id_fnl (ok) */
                             = ccc_ccc_id_fnl
        ,ccc_ccc_id_p                                                  /* ccc_ccc_id_p */
                             = ccc_ccc_id_p                                                
        ,ccc_ccc_id_p2                                                 /* ccc_ccc_id_p2 */
                             = ccc_ccc_id_p2                                               
        ,ccc_ccc_id_ps                                                 /* ccc_ccc_id_ps */
                             = ccc_ccc_id_ps                                               
        ,ccc_ccc_id_s1                                                 /* ccc_ccc_id_s1 */
                             = ccc_ccc_id_s1                                               
        ,ccc_ccc_id_s2                                                 /* ccc_ccc_id_s2 */
                             = ccc_ccc_id_s2                                               
        ,ccc_ccc_id_st                                                 /* ccc_ccc_id_st */
                             = ccc_ccc_id_st                                               

        ,ccc_date_crr                                        /* ccc_date_crr */ 
                             = ccc_date_crr                                    
        ,ccc_date_fnl                                        /* ccc_date_fnl */ 
                             = ccc_date_fnl                                    
        ,ccc_date_p                                          /* ccc_date_p */ 
                             = ccc_date_p                                      
        ,ccc_date_p2                                         /* ccc_date_p2 */ 
                             = ccc_date_p2                                     
        ,ccc_date_ps                                         /* ccc_date_ps */ 
                             = ccc_date_ps                                     
        ,ccc_date_s1                                         /* ccc_date_s1 */ 
                             = ccc_date_s1                                     
        ,ccc_date_s2                                         /* ccc_date_s2 */ 
                             = ccc_date_s2                                     
        ,ccc_date_st                                         /* ccc_date_st */ 
                             = ccc_date_st                                     

        ,ccc_datetime_crr                                    /* ccc_datetime_crr */ 
                              = ccc_datetime_crr                                    
        ,ccc_datetime_fnl                                    /* ccc_datetime_fnl */ 
                              = ccc_datetime_fnl                                    
        ,ccc_datetime_p                                      /* ccc_datetime_p */ 
                              = ccc_datetime_p                                      
        ,ccc_datetime_p2                                     /* ccc_datetime_p2 */ 
                              = ccc_datetime_p2                                     
        ,ccc_datetime_ps                                     /* ccc_datetime_ps */ 
                              = ccc_datetime_ps                                     
        ,ccc_datetime_s1                                     /* ccc_datetime_s1 */ 
                              = ccc_datetime_s1                                     
        ,ccc_datetime_s2                                     /* ccc_datetime_s2 */ 
                              = ccc_datetime_s2                                     
        ,ccc_datetime_st                                     /* ccc_datetime_st */ 
                              = ccc_datetime_st                                     

        ,ccc_time_crr                                        /* ccc_time_crr */ 
                              = ccc_time_crr                                    
        ,ccc_time_fnl                                        /* ccc_time_fnl */ 
                              = ccc_time_fnl                                    
        ,ccc_time_p                                          /* ccc_time_p */ 
                              = ccc_time_p                                      
        ,ccc_time_p2                                         /* ccc_time_p2 */ 
                              = ccc_time_p2                                     
        ,ccc_time_ps                                         /* ccc_time_ps */ 
                              = ccc_time_ps                                     
        ,ccc_time_s1                                         /* ccc_time_s1 */ 
                              = ccc_time_s1                                     
        ,ccc_time_s2                                         /* ccc_time_s2 */ 
                              = ccc_time_s2                                     
        ,ccc_time_st                                         /* ccc_time_st */ 
                              = ccc_time_st
                              
         ,PNT_ID_CRR                                                  /* pnt_id_crr (ok) */
                            = NVL(PNT_ID, #0)
         ,PNT_ID_FNL                                                  /* pnt_id_fnl (ok) */
                            = NVL(PNT_ID, #0)
         ,PNT_ID_P                                                    /* pnt_id_p */
                            = NVL(PNT_ID, #0)
         ,PNT_ID_P2                                                   /* pnt_id_p2 */
                            = NVL(PNT_ID, #0)
         ,PNT_ID_PS                                                   /* pnt_id_ps */
                            = NVL(PNT_ID, #0)
         ,PNT_ID_S1                                                   /* pnt_id_s1 */
                            = NVL(PNT_ID, #0)
         ,PNT_ID_S2                                                   /* pnt_id_s2 */
                            = NVL(PNT_ID, #0)
         ,PNT_ID_ST                                                   /* pnt_id_st */
                            = NVL(PNT_ID, #0) 
                                                                                  
         ,PNT_NUM_CRR                                                 /* pnt_num_crr */
                            = NVL(PNT_NUM, #0)
         ,PNT_NUM_FNL                                                 /* pnt_num_fnl */
                            = NVL(PNT_NUM, #0)
         ,PNT_NUM_P                                                   /* pnt_num_p */
                            = NVL(PNT_NUM, #0)
         ,PNT_NUM_P2                                                  /* pnt_num_p2 */
                            = NVL(PNT_NUM, #0)
         ,PNT_NUM_PS                                                  /* pnt_num_ps */
                            = NVL(PNT_NUM, #0)
         ,PNT_NUM_S1                                                  /* pnt_num_s1 */
                            = NVL(PNT_NUM, #0)
         ,PNT_NUM_S2                                                  /* pnt_num_s2 */
                            = NVL(PNT_NUM, #0)
         ,PNT_NUM_ST                                                  /* pnt_num_st */
                            = NVL(PNT_NUM, #0) 
                                                                                 
         ,PNT_UID_CRR                                                 /* pnt_uid_crr */
                            = NVL(PNT_ID, l_null_personal_uid)
         ,PNT_UID_FNL                                                 /* pnt_uid_fnl */
                            = NVL(PNT_ID, l_null_personal_uid)
         ,PNT_UID_P                                                   /* pnt_uid_p */
                            = NVL(PNT_ID, l_null_personal_uid)
         ,PNT_UID_P2                                                  /* pnt_uid_p2 */
                            = NVL(PNT_ID, l_null_personal_uid)
         ,PNT_UID_PS                                                  /* pnt_uid_ps */
                            = NVL(PNT_ID, l_null_personal_uid)
         ,PNT_UID_S1                                                  /* pnt_uid_s1 */
                            = NVL(PNT_ID, l_null_personal_uid)
         ,PNT_UID_S2                                                  /* pnt_uid_s2 */
                            = NVL(PNT_ID, l_null_personal_uid)
         ,PNT_UID_ST                                                  /* pnt_uid_st */
                            = NVL(PNT_ID, l_null_personal_uid)
                     
        ,CCC_INITIAL_WAVE_DOWNAGE                        /* rcs_init_wave_downage */
                             = CCC_INITIAL_WAVE_DOWNAGE
        ,CWC_WAVE_RANKED                                 /* rcs_wave_ranked */
                             = CWC_WAVE_RANKED
                             
        ,CCC_BLACK                                            /* rcs_is_nested_group_time */
                            = decode(CCC_BLACK, 1, 1, CCC_IS_TS ) 

        ,CWC_WAVE_FEMALE                                 /* rcs_gender_id */
                             = CWC_WAVE_FEMALE
        /*,PNT_NUM
        ,PNT_ID*/
        ,prc_paces                                        /* prc_paces */
                           = l_prc_paces
        ,prc_cpcs                                         /* prc_cpcs */
                           =  l_prc_cpcs  
        ,prc_gps                                          /* prc_gps */
                           = l_prc_gps
        ,prc_time                                         /* prc_time */
                           = l_prc_time
        ,prc_special                                      /* prc_special */
                           = l_prc_special 
        ,prc_stb                                          /* prc_stb */
                           = l_prc_stb  
        ,prc_rtc                                          /* prc_rtc */
                           = l_prc_rtc  
        ,prc_mcf                                          /* prc_mcf */
                           = l_prc_mcf    
        
        ,rcs_user_descr                                   /* rcs_user_descr */
                             = ccc_descr
        ,rcs_user_cat_code                                /* rcs_user_cat_code */
                             = ccc_catkz_cat_code
        ,rcs_prior                                        /* rcs_prior */
                             = ccc_prior
        ,rcs_team                                         /* rcs_team */
                             = ccc_team
        ,rcs_comp_date                                    /* rcs_comp_date */
                             = ccc_start_date
        ,rcs_ss_id                                        /* rcs_ss_id */
                             = ccc_ss_id

        ,pte_ids                               /* pte_ids */
                             = l_pte_ids
        ,pte_params                            /* pte_params */
                             = l_pte_params

        ,RED
        ,GREEN
        ,BLUE
      ;

END;
";
                    // No parameters are bound here, because the procedure receives its inputs only
                    // when it is called later. The text reaches Oracle as one CREATE OR REPLACE
                    // statement, which replaces any existing procedure of that name instead of
                    // failing on it.
                    using (var cmd = new OleDbCommand(query, connection))
                    {
                        cmd.ExecuteNonQueryWithError();
                    }
                    // This counts as one progress step regardless of how the procedure compiles,
                    // because WithError decides whether execution continues.
                    OnStepExecuted(new EventArgs());
                }
                #endregion

                {
                    // The status table must exist before the foreign key and the view below refer
                    // to it.
                    query = @"CREATE TABLE CLV_CATEGORY_STATUSES (CAT_STS_CODE VARCHAR2(30 BYTE) NOT NULL, DESCR VARCHAR2(200 BYTE), SORT_ORDER NUMBER(5), SEARCH_IND NUMBER(1), CREATE_DATE DATE, CREATE_USER VARCHAR2(100 BYTE), UPDATE_DATE DATE, UPDATE_USER VARCHAR2(100 BYTE), CONSTRAINT PK_CLV_CATEGORY_STATUSES PRIMARY KEY (CAT_STS_CODE))";
                    // Oracle rejects CREATE TABLE when the name is already in use, so this
                    // statement succeeds only on a schema without CLV_CATEGORY_STATUSES.
                    // CAT_STS_CODE is the primary key, so each status code can appear only once,
                    // and the upsert further down matches rows on that code.
                    using (var cmd = new OleDbCommand(query, connection))
                    {
                        cmd.ExecuteNonQueryWithError();
                    }
                    // Each DDL statement in this block is reported as its own step.
                    OnStepExecuted(new EventArgs());

                    // CAT_SORT_ORDER is added here, before the type view that selects it and
                    // before the sort values and the index that use it.
                    query = @"ALTER TABLE CLV_CATEGORY_TYPES ADD (CAT_SORT_ORDER NUMBER(5))";
                    // CAT_SORT_ORDER is a nullable NUMBER(5), so existing type rows start with a
                    // null order until the pass further down fills it.
                    using (var cmd = new OleDbCommand(query, connection))
                    {
                        cmd.ExecuteNonQueryWithError();
                    }
                    OnStepExecuted(new EventArgs());

                    // The new column has the same VARCHAR2(30 BYTE) type as CAT_STS_CODE, which
                    // the foreign key below references.
                    query = @"ALTER TABLE CLV_CATEGORIES ADD (CLC_CAT_STS_CODE VARCHAR2(30 BYTE))";
                    using (var cmd = new OleDbCommand(query, connection))
                    {
                        // NoError lets a rerun continue when CLC_CAT_STS_CODE already exists, but
                        // the foreign key that follows uses WithError.
                        cmd.ExecuteNonQueryNoError();
                    }
                    OnStepExecuted(new EventArgs());

                    // The ALTER above leaves every existing category with a null CLC_CAT_STS_CODE,
                    // and null keys do not break a foreign key. The constraint can therefore be
                    // created while the status table is still empty; the status rows are inserted
                    // only further down.
                    query = @"ALTER TABLE CLV_CATEGORIES ADD CONSTRAINT FK_CLV_CATEGORIES_CAT_STS FOREIGN KEY (CLC_CAT_STS_CODE) REFERENCES CLV_CATEGORY_STATUSES (CAT_STS_CODE)";
                    using (var cmd = new OleDbCommand(query, connection))
                    {
                        cmd.ExecuteNonQueryWithError();
                    }
                    OnStepExecuted(new EventArgs());

                    // The views are recreated after their columns exist; CREATE OR REPLACE keeps
                    // reruns from failing here.
                    query = @"CREATE OR REPLACE VIEW V_CLV_CATEGORY_STATUSES AS SELECT t.CAT_STS_CODE, t.DESCR, t.SORT_ORDER, t.SEARCH_IND FROM CLV_CATEGORY_STATUSES t";
                    // The view exposes only the code, description, sort order and search flag. The
                    // audit columns CREATE_DATE through UPDATE_USER stay in the table.
                    using (var cmd = new OleDbCommand(query, connection))
                    {
                        cmd.ExecuteNonQueryWithError();
                    }
                    OnStepExecuted(new EventArgs());

                    // The type view keeps CAT_TYP_CODE, which the 2731-to-2740 module queries
                    // through V_CLV_CATEGORY_TYPES, and adds the new CAT_SORT_ORDER column.
                    query = @"CREATE OR REPLACE VIEW V_CLV_CATEGORY_TYPES AS SELECT t.CLC_CAT_TYP, t.CAT_TYP_CODE, t.CAT_SORT_ORDER FROM CLV_CATEGORY_TYPES t";
                    using (var cmd = new OleDbCommand(query, connection))
                    {
                        cmd.ExecuteNonQueryWithError();
                    }
                    OnStepExecuted(new EventArgs());
                }

                {
                    // Parameters are positional: the sort order fills :p1 and the code fills :p2,
                    // which is why they are added in that order below.
                    var updateQuery = @"update CLV_CATEGORY_TYPES t set t.cat_sort_order = :p1 where t.cat_typ_code = :p2";
                    // Every type code is read, including codes that already have an order, so a
                    // rerun writes the same values again. On a first run SEASON and AGE_GROUP are
                    // inserted only later in this method, so this pass does not see them and their
                    // sort order stays null.
                    using (var cmd = new OleDbCommand(@"select t.cat_typ_code from CLV_CATEGORY_TYPES t", connection))
                    {
                        // The reader is never disposed and stays open while the updates below run
                        // on the same connection.
                        var reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            // The string cast expects a non-null code. A null column value arrives
                            // as DBNull, and casting that to string throws.
                            var catTypCode = (string)reader["CAT_TYP_CODE"];
                            // Assigned only inside the switch. The default branch either parses
                            // the code into it or skips the row.
                            short sortOrder;
                            // Codes are matched case-insensitively. NONE and SINGLE sort first
                            // (0), OTHER and ALL sort last (99), and numeric codes sort by their
                            // own value; for example "5" gives 5.
                            switch (catTypCode.ToUpper())
                            {
                                // For example, the "Single" code seeded by the 2731-to-2740 module
                                // upper-cases to SINGLE and gets 0.
                                case "NONE":
                                case "SINGLE":
                                    sortOrder = 0;
                                    break;
                                // A code stored as "all" or "Other" also lands here after
                                // upper-casing and gets 99.
                                case "OTHER":
                                case "ALL":
                                    sortOrder = 99;
                                    break;
                                default:
                                    // TryParse accepts codes such as "5" or "-3" and writes the
                                    // parsed number into sortOrder. "Team" and "Age" fail to
                                    // parse. So does "70000", because it is above the short
                                    // maximum of 32767.
                                    if (!short.TryParse(catTypCode, out sortOrder))
                                    {
                                        // Codes that are not numeric and do not fit the short
                                        // range are skipped, so their sort order stays null.
                                        continue;
                                    }
                                    // Reached only for codes that parsed, and carries the parsed
                                    // number to the update.
                                    break;
                            }

                            // A separate command runs for each row on the same connection while
                            // the reader is still positioned on that row.
                            using (var cmdUpdate = new OleDbCommand(updateQuery, connection))
                            {
                                // A short value is passed here, and AddWithValue binds it as a
                                // small integer.
                                cmdUpdate.Parameters.AddWithValue("", sortOrder);
                                // The code is bound as stored, not upper-cased, so the WHERE
                                // clause finds the row exactly; the "Single" row is updated under
                                // "Single".
                                cmdUpdate.Parameters.AddWithValue("", catTypCode);
                                cmdUpdate.ExecuteNonQueryWithError();
                            }
                        }
                    }
                    OnStepExecuted(new EventArgs());
                }

                {
                    var queries = new[]
                                  {
                                      "DROP INDEX IX_CLV_CATEGORY_TYPES_SORT",
                                  };
                    foreach (var q in queries)
                    {
                        using (var cmd = new OleDbCommand(q, connection))
                        {
                            // The drop may fail when the index does not yet exist, which is why
                            // NoError is used before the index is recreated.
                            cmd.ExecuteNonQueryNoError();
                        }
                    }

                    // The index is built after the sort values are filled, on the CAT_SORT_ORDER
                    // column added earlier in this method. The drop before it lets a rerun build
                    // the index again under the same name.
                    queries = new[]
                              {
                                  "CREATE INDEX IX_CLV_CATEGORY_TYPES_SORT ON CLV_CATEGORY_TYPES (CAT_SORT_ORDER)",
                              };
                    foreach (var q in queries)
                    {
                        using (var cmd = new OleDbCommand(q, connection))
                        {
                            cmd.ExecuteNonQueryWithError();
                        }
                    }
                    OnStepExecuted(new EventArgs());
                }

                {
                    // Statuses are upserted by code, so a rerun refreshes the description, sort
                    // order and search flag instead of duplicating rows.
                    var catStatuses = new[]
                                      {
                                          new {CatStsCode = "REG", Description = "Registered", SearchInd = false, SortOrder = 2},
                                          new {CatStsCode = "ACT", Description = "Active", SearchInd = true, SortOrder = 3},
                                          new {CatStsCode = "DNS", Description = "DNS", SearchInd = false, SortOrder = 10},
                                          new {CatStsCode = "ARC", Description = "Archived", SearchInd = false, SortOrder = 99},
                                      };

                    // decode turns the count into 'Y' or 'N', so the cast to string is always
                    // given a value.
                    var checkQuery = @"select decode(count(*), 0, 'N', 'Y') from CLV_CATEGORY_STATUSES t where t.cat_sts_code = :p1";
                    // Six positional values fill the insert in column order: code, description,
                    // sort order, search flag, creation time and user.
                    var insertQuery = @"insert into CLV_CATEGORY_STATUSES (CAT_STS_CODE, DESCR, SORT_ORDER, SEARCH_IND, CREATE_DATE, CREATE_USER) values (:p1, :p2, :p3, :p4, :p5, :p6)";
                    // In the update the code comes last, because it sits in the WHERE clause after
                    // the five SET values. Its binding order therefore differs from the insert's.
                    var updateQuery = @"update CLV_CATEGORY_STATUSES set DESCR = :p1, SORT_ORDER = :p2, SEARCH_IND = :p3, UPDATE_DATE = :p4, UPDATE_USER = :p5 where CAT_STS_CODE = :p6";
                    // Statuses are processed in array order (REG, ACT, DNS, ARC), and each gets
                    // its own existence check followed by either an update or an insert.
                    foreach (var catStatus in catStatuses)
                    {
                        bool isExists;
                        using (var cmd = new OleDbCommand(checkQuery, connection))
                        {
                            // Only the code is bound, filling :p1. Oracle compares the strings
                            // exactly, so a stored "reg" would not match "REG".
                            cmd.Parameters.AddWithValue("", catStatus.CatStsCode);
                            isExists = (string)cmd.ExecuteScalar() == "Y";
                        }

                        // For example, on a first run all four codes are missing and each is
                        // inserted; on a rerun all four exist and each is updated in place.
                        if (isExists)
                        {
                            using (var cmdQuery = new OleDbCommand(updateQuery, connection))
                            {
                                // Bound in SET order: description to :p1, sort order to :p2, then
                                // the flag to :p3.
                                cmdQuery.Parameters.AddWithValue("", catStatus.Description);
                                cmdQuery.Parameters.AddWithValue("", catStatus.SortOrder);
                                // The flag is a bool, and of the four statuses only ACT has it set
                                // to true.
                                cmdQuery.Parameters.AddWithValue("", catStatus.SearchInd);
                                // Milliseconds are trimmed before the time is bound to a DATE
                                // column.
                                cmdQuery.Parameters.AddWithValue("", DateTime.UtcNow.GetDateTimeWithoutMilliseconds());
                                // Rows written in this method record "updater" as the user, while
                                // the 2731-to-2740 module records "root".
                                cmdQuery.Parameters.AddWithValue("", "updater");
                                // The code fills :p6 in the WHERE clause and selects the single
                                // row by its primary key.
                                cmdQuery.Parameters.AddWithValue("", catStatus.CatStsCode);
                                cmdQuery.ExecuteNonQueryWithError();
                            }
                        }
                        else
                        {
                            using (var cmdQuery = new OleDbCommand(insertQuery, connection))
                            {
                                cmdQuery.Parameters.AddWithValue("", catStatus.CatStsCode);
                                cmdQuery.Parameters.AddWithValue("", catStatus.Description);
                                cmdQuery.Parameters.AddWithValue("", catStatus.SortOrder);
                                cmdQuery.Parameters.AddWithValue("", catStatus.SearchInd);
                                // The trimmed UTC time goes into CREATE_DATE. UPDATE_DATE and
                                // UPDATE_USER are not in the column list, so a newly inserted row
                                // has them null.
                                cmdQuery.Parameters.AddWithValue("", DateTime.UtcNow.GetDateTimeWithoutMilliseconds());
                                cmdQuery.Parameters.AddWithValue("", "updater");
                                cmdQuery.ExecuteNonQueryWithError();
                            }
                        }
                    }
                    OnStepExecuted(new EventArgs());
                }

                {
                    // The new id is max + 1 over the type table, so the check-then-insert relies
                    // on no other writer running at the same time.
                    var insertQuery = @"insert into CLV_CATEGORY_TYPES (CLC_CAT_TYP, CAT_TYP_CODE, CAT_TYP_GROUP, CLC_CREATEDATE, CLC_USERID) values ((select max(t.clc_cat_typ) + 1 from CLV_CATEGORY_TYPES t), 'SEASON', 'system', :p1, :p2)";
                    bool isExists;
                    // The code is written into the SQL as a literal, so this check binds no
                    // parameters. decode returns 'N' for a count of zero and 'Y' otherwise.
                    using (var cmd = new OleDbCommand(@"select decode(count(*), 0, 'N', 'Y') from CLV_CATEGORY_TYPES t where t.cat_typ_code = 'SEASON'", connection))
                    {
                        isExists = (string)cmd.ExecuteScalar() == "Y";
                    }

                    // When SEASON already exists the insert is skipped, but the step below is
                    // still reported.
                    if (!isExists)
                    {
                        using (var cmdQuery = new OleDbCommand(insertQuery, connection))
                        {
                            // Only the creation time and the user are bound. The id, code and
                            // group are fixed in the insert text.
                            cmdQuery.Parameters.AddWithValue("", DateTime.UtcNow.GetDateTimeWithoutMilliseconds());
                            cmdQuery.Parameters.AddWithValue("", "updater");
                            cmdQuery.ExecuteNonQueryWithError();
                        }
                    }
                    OnStepExecuted(new EventArgs());
                }

                {
                    // AGE_GROUP gets its id by the same max-plus-one rule, after SEASON. For
                    // example, with a highest CLC_CAT_TYP of 7 and neither code present, SEASON
                    // gets 8 and AGE_GROUP then gets 9. On an empty table max returns null, and so
                    // does the new id.
                    var insertQuery = @"insert into CLV_CATEGORY_TYPES (CLC_CAT_TYP, CAT_TYP_CODE, CAT_TYP_GROUP, CLC_CREATEDATE, CLC_USERID) values ((select max(t.clc_cat_typ) + 1 from CLV_CATEGORY_TYPES t), 'AGE_GROUP', 'system', :p1, :p2)";
                    bool isExists;
                    using (var cmd = new OleDbCommand(@"select decode(count(*), 0, 'N', 'Y') from CLV_CATEGORY_TYPES t where t.cat_typ_code = 'AGE_GROUP'", connection))
                    {
                        isExists = (string)cmd.ExecuteScalar() == "Y";
                    }

                    if (!isExists)
                    {
                        using (var cmdQuery = new OleDbCommand(insertQuery, connection))
                        {
                            cmdQuery.Parameters.AddWithValue("", DateTime.UtcNow.GetDateTimeWithoutMilliseconds());
                            cmdQuery.Parameters.AddWithValue("", "updater");
                            cmdQuery.ExecuteNonQueryWithError();
                        }
                    }
                    OnStepExecuted(new EventArgs());
                }

                {
                    // Statistics cover the category table, which gained a column and a foreign
                    // key, and the new status table, which gained its rows above.
                    var tableNames = new[]
                                     {
                                         "CLV_CATEGORIES",
                                         "CLV_CATEGORY_STATUSES",
                                     };
                    // Each table is gathered in its own anonymous PL/SQL block, one after the
                    // other, on the shared connection.
                    foreach (var tableName in tableNames)
                    {
                        // Statistics are gathered after the schema and data changes so that the
                        // new columns and rows are included; the owner is fixed as ABR.
                        using (var cmd = new OleDbCommand(@"begin DBMS_STATS.GATHER_TABLE_STATS(tabname => :p1, ownname => :p2); end;", connection))
                        {
                            // The table name fills tabname and the owner fills ownname, matched by
                            // position in the order the parameters are added.
                            cmd.Parameters.AddWithValue("", tableName);
                            cmd.Parameters.AddWithValue("", "ABR");
                            cmd.ExecuteNonQueryWithError();
                        }
                    }
                    OnStepExecuted(new EventArgs());
                }
            }

            // Обновление реквизита версии БД
            UpdateDatabaseVersion(VersionNoTo);
        }

        #endregion
    }
}
