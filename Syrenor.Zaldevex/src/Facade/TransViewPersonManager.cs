/*
 * Serves queries and anonymization of personal data held on transactions. Lookups hand fixed SQL
 * and named parameters to the repositories. Both anonymize methods register the transaction
 * repository and the activity-history repositories with the shared unit of work before running, so
 * the updates and their history entries happen in one transaction. GetNextAnonymized supplies each
 * replacement value by scanning earlier anonymized rows for the highest number used under the
 * chosen gender prefix.
 */
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrenor.Zaldevex.Facade
{
    public class TransViewPersonManager : ITransViewPersonManager
    {
        /// <summary>
        /// Shared by both anonymize methods; repositories are added to it on each call, before
        /// DoTransaction runs.
        /// </summary>
        private readonly IUnitOfWork unitOfWork;
        private readonly ITransViewPersonRepository transViewPersonRepository;
        private readonly ITransViewRepository transViewRepository;
        private readonly ITransRepository transRepository;
        private readonly IActivityHistoryLogic activityHistoryLogic;

        public TransViewPersonManager(
            IUnitOfWork unitOfWork,
            ITransViewPersonRepository transViewPersonRepository,
            ITransViewRepository transViewRepository,
            ITransRepository transRepository,
            IActivityHistoryLogic activityHistoryLogic)
        {
            this.unitOfWork = unitOfWork;
            this.transViewPersonRepository = transViewPersonRepository;
            this.transViewRepository = transViewRepository;
            this.transRepository = transRepository;
            this.activityHistoryLogic = activityHistoryLogic;
        }
        public IEnumerable<TransViewPerson> GetAll()
        {
            // Returns whatever the repository yields for the fixed query; no filtering happens
            // here.
            var transViewPeople = transViewPersonRepository.GetAll(
                Strings.Sql.TransViewPerson.GetAll);
            return transViewPeople;
        }
        public IEnumerable<TransView> GetAllForPerson(
            string surname,
            string firstNames,
            string gender)
        {
            // The three person fields become named parameters, so matching is done by the query,
            // not in this class.
            var transViews = transViewRepository.GetAll(
                Strings.Sql.TransViewPerson.GetAllForPerson,
                new DbParameter(
                    Strings.Label.Surname,
                    surname),
                new DbParameter(
                    Strings.Label.FirstNames,
                    firstNames),
                new DbParameter(
                    Strings.Label.Gender,
                    gender));
            return transViews;
        }
        public int AnonymizePerson(
            string surname,
            string firstNames,
            string gender)
        {
            // A null or empty gender falls back to the male constant, so both the prefix and the
            // stored gender are always set.
            if (string.IsNullOrEmpty(gender))
            {
                gender = Strings.PersonaGender.Male;
            }

            var changes = 0;

            // Registration must come before DoTransaction so that the update and the history
            // insert share the unit of work's transaction.
            unitOfWork.AddRepository(transRepository);
            activityHistoryLogic.AddRepositoriesToUnitOfWork(
                unitOfWork);

            unitOfWork.DoTransaction(() =>
            {
                // One value is computed per call, so every matching transaction of the person gets
                // the same replacement account, surname and first names.
                var anonymized = GetNextAnonymized(gender);
                // The values are given in the same order as the history text below: the three
                // before-values, then account number, surname, first names and gender after.
                transRepository.Update(
                    Strings.Sql.TransViewPerson.AnonymizePerson,
                    new DbParameter(
                        Strings.Label.Surname,
                        surname),
                    new DbParameter(
                        Strings.Label.FirstNames,
                        firstNames),
                    new DbParameter(
                        Strings.Label.Gender,
                        gender),
                    new DbParameter(
                        Strings.Label.AccountNumber,
                        anonymized),
                    new DbParameter(
                        Strings.Label.Surname,
                        anonymized),
                    new DbParameter(
                        Strings.Label.FirstNames,
                        anonymized),
                    new DbParameter(
                        Strings.Label.Gender,
                        gender));
                // No reload delegate is passed here, unlike the per-transaction path, since the
                // update may touch many rows.
                activityHistoryLogic.CreateActivityHistory(
                    unitOfWork,
                    Strings.Label.Transaction,
                    Strings.Label.Update,
                    null,
                    $"Transactions with personal data anonymized {{" +
                    $" {Strings.Label.Surname}_{Strings.Label.Before}={surname},\n" +
                    $" {Strings.Label.FirstNames}_{Strings.Label.Before}={firstNames},\n" +
                    $" {Strings.Label.Gender}_{Strings.Label.Before}={gender},\n" +
                    $" {Strings.Label.AccountNumber}_{Strings.Label.After}={anonymized},\n" +
                    $" {Strings.Label.Surname}_{Strings.Label.After}={anonymized},\n" +
                    $" {Strings.Label.FirstNames}_{Strings.Label.After}={anonymized},\n" +
                    $" {Strings.Label.Gender}_{Strings.Label.After}={gender} }}");
                // Read inside the transaction so the count comes from this update; it stays 0 if
                // DoTransaction never runs the delegate.
                changes = transRepository.Changes;
            });

            return changes;
        }
        public int AnonymizeTransactions(
            IEnumerable<long> transactionIds,
            string gender)
        {
            // Materializes the sequence once, so the length check and the loop do not enumerate it
            // twice. A null argument makes Enumerable.ToArray throw ArgumentNullException, and an
            // empty one is rejected just below with the same exception type.
            var ids = transactionIds as long[] ?? transactionIds.ToArray();
            if (ids.Length < 1)
            {
                throw new ArgumentNullException(
                    Strings.Label.TransactionIds);
            }

            var changes = 0;

            unitOfWork.AddRepository(transRepository);
            activityHistoryLogic.AddRepositoriesToUnitOfWork(
                unitOfWork);

            unitOfWork.DoTransaction(() =>
            {
                foreach (var transactionId in ids)
                {
                    // Read before the update so the history entry can record the old account,
                    // surname, first names and gender.
                    var existing = transRepository.Get(
                        transactionId);
                    // Unlike AnonymizePerson, gender is not defaulted here; a null or empty value
                    // takes the female prefix in GetNextAnonymized and is stored as passed.
                    var anonymized = GetNextAnonymized(gender);
                    transRepository.Update(
                        Strings.Sql.TransViewPerson.AnonymizeTransaction,
                        new DbParameter(
                            Strings.Label.AccountNumber,
                            anonymized),
                        new DbParameter(
                            Strings.Label.Surname,
                            anonymized),
                        new DbParameter(
                            Strings.Label.FirstNames,
                            anonymized),
                        new DbParameter(
                            Strings.Label.Gender,
                            gender),
                        new DbParameter(
                            Strings.Label.TransactionId,
                            existing.TransactionId));
                    // The delegate reloads the row by id, so the history logic can fetch its state
                    // after the update.
                    activityHistoryLogic.CreateActivityHistory(
                        unitOfWork,
                        Strings.Label.Transaction,
                        Strings.Label.Update,
                        () => transRepository.Get(existing.TransactionId),
                        $"{Strings.Label.Transaction}_{Strings.Label.Id}={existing.TransactionId} {{" +
                        $" {Strings.Label.AccountNumber}_{Strings.Label.Before}={existing.Account},\n" +
                        $" {Strings.Label.Surname}_{Strings.Label.Before}={existing.Surname},\n" +
                        $" {Strings.Label.FirstNames}_{Strings.Label.Before}={existing.FirstNames},\n" +
                        $" {Strings.Label.Gender}_{Strings.Label.Before}={existing.Gender},\n" +
                        $" {Strings.Label.AccountNumber}_{Strings.Label.After}={anonymized},\n" +
                        $" {Strings.Label.Surname}_{Strings.Label.After}={anonymized},\n" +
                        $" {Strings.Label.FirstNames}_{Strings.Label.After}={anonymized},\n" +
                        $" {Strings.Label.Gender}_{Strings.Label.After}={gender} }}");
                }

                // Read once after the loop, inside the transaction.
                changes = transRepository.Changes;
            });

            return changes;
        }

        private string GetNextAnonymized(
            string gender)
        {
            var next = 0;
            // Any gender not equal to the male constant, including null, gets the female label.
            var prefix = gender == Strings.PersonaGender.Male
                ? Strings.Label.Male
                : Strings.Label.Female;
            var existing = transRepository.GetAll(
                Strings.Sql.TransViewPerson.GetAllAnonymized);
            foreach (var trans in existing)
            {
                // Strips the anonymized-plus-prefix text from each surname. Only rows where a
                // whole integer remains are counted; the other prefix or any extra text makes
                // TryParse fail and the row is skipped.
                var s = trans.Surname.Replace(
                    $"{Strings.Label.Anonymized} {prefix}", string.Empty);
                if (!int.TryParse(s, out var i))
                {
                    continue;
                }

                // Keeps the highest number seen. Remainders of 3 and 7 leave next at 7.
                if (i > next)
                {
                    next = i;
                }
            }

            // Numbering continues from the maximum. With a maximum of 7 the value is built with 8,
            // and with no parsable rows it starts at 1.
            var anonymized = string.Format(Strings.Label.XYAnonymized, prefix, (next + 1));
            return anonymized;
        }
    }
}
