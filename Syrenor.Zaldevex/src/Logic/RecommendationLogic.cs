/*
 * Suggests books to a borrower from what other readers borrowed in the same classification as the
 * books this borrower has already had. Each distinct ISBN in the borrower's loans acts as a seed.
 * A fiction seed looks for loans with the same class code by readers of the borrower's gender. A
 * non-fiction seed looks across the whole Dewey category. Every matching loan row goes to
 * BuildUpRecommendations, which merges rows by ISBN and adds up a score and a list of reasons.
 * Finally, books whose minimum year is above the year tied to the borrower's class are dropped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Logic
{
    public class RecommendationLogic : IRecommendationLogic
    {
        private readonly IBorrowerRepository _borrowerRepository;
        private readonly ITransViewRepository _transViewRepository;
        private readonly IRefBookRepository _refBookRepository;
        private readonly IBookLogic _bookLogic;
        private readonly IBdClassRepository _bdClassRepository;
        private readonly IBdYearRepository _bdYearRepository;

        public RecommendationLogic(IBorrowerRepository borrowerRepository, ITransViewRepository transViewRepository,
            IRefBookRepository refBookRepository, IBookLogic bookLogic, IBdClassRepository bdClassRepository, IBdYearRepository bdYearRepository)
        {
            _borrowerRepository = borrowerRepository;
            _transViewRepository = transViewRepository;
            _refBookRepository = refBookRepository;
            _bookLogic = bookLogic;
            _bdClassRepository = bdClassRepository;
            _bdYearRepository = bdYearRepository;
        }

        public IEnumerable<RecommendedForMe> GetRecommendationsFor(long personId)
        {
            var returnVal = new List<RecommendedForMe>();

            var person = _borrowerRepository.Get(personId);

            // The borrower's class code is mapped to its year code, and that year record supplies
            // the YearNo used by the final year filter.
            var datePersonInfoLastCollected = (_bdClassRepository.Get("ClsCode = @ClsCode", new DbParameter("ClsCode", person.ClsCode))).YearCode; 

            var yearNoInfoCollected = _bdYearRepository.Get(datePersonInfoLastCollected); 

            // These distinct ISBNs serve both as the seeds for the searches and as the exclusion
            // list, so nothing the borrower has already borrowed is suggested.
            var thisReadersBooks = _transViewRepository.GetForPerson(personId).Select(x=>x.Isbn).Distinct().ToList();

            if (!thisReadersBooks.Any())
                return returnVal;

            foreach (var isbn in thisReadersBooks)
            {
                var book = _refBookRepository.Get("Isbn = @Isbn",
                    new DbParameter("Isbn", isbn));

                var isFiction = _bookLogic.IsFiction(book.Isbn);

                //Get other books in the same dewey classification booked out by readers of the same gender
                if (isFiction == true)
                {
                    // Fiction suggestions come from loans in the same class code to readers of the
                    // same gender, and score 2; no borrower or loan carries a department.
                    var recommendations = _transViewRepository.GetAllByDeweyNoAndGender(book.ClassCode, person.Gender)
                        .Where(x => !thisReadersBooks.Contains(x.Isbn)).ToList();
                    // Each returned loan row adds 2, so a book lent four times to readers of the
                    // same gender scores 8 from one seed, and it scores again when another seed
                    // book also leads to it.
                    this.BuildUpRecommendations(returnVal, recommendations, personId, 2, "in the same dewey strand and your gender");

                }
                else if (isFiction == false) //get other books in the same ddc category, scored by gender.
                {

                    // Non-fiction widens the search to the whole Dewey category. Gender raises the
                    // score: 2 when it matches, 1 when it does not.
                    var bookDdcCategory = _bookLogic.GetDeweyCategory(book.ClassCode);
                    // The category rows are fetched once and then split by gender. For example, a
                    // book lent twice to readers of the borrower's gender and once to others gets
                    // 2 + 2 + 1 = 5.
                    var recommendations = _transViewRepository.GetAllByDeweyCategory(bookDdcCategory).Where(x => !thisReadersBooks.Contains(x.Isbn)).ToList();
                    this.BuildUpRecommendations(returnVal, recommendations.Where(x => x.Gender == person.Gender), personId, 2, "in the same ddc category and your gender");
                    this.BuildUpRecommendations(returnVal, recommendations.Where(x => x.Gender != person.Gender), personId, 1, "in the same ddc category");

                }
            }

            // ISBNs are collected here and removed only after the loop, because the list cannot be
            // changed while it is being enumerated.
            var isbnsToRemove = new List<string>();

            foreach (var recommendedForMe in returnVal)
            {
                var isbnForRecommendation = _refBookRepository.Get("Isbn = @Isbn",
                    new DbParameter("Isbn", recommendedForMe.Isbn));

                // A null minimum allows the book for every year. Otherwise, a minimum of 9 against
                // a borrower in year 7 marks the ISBN for removal, while a minimum of 7 keeps it.
                if (isbnForRecommendation.YearNoMinAllowed != null && (isbnForRecommendation.YearNoMinAllowed > yearNoInfoCollected.YearNo))
                {
                    isbnsToRemove.Add(isbnForRecommendation.Isbn);
                }
            }

            //Remove books whose minimum year is above the person's year from recommendations.

            returnVal.RemoveAll(x => isbnsToRemove.Contains(x.Isbn));


            return returnVal;

        }

        /// <summary>
        /// Merges loan rows into the running list by ISBN. The first row for an ISBN creates an
        /// entry with scoreAdded, and each later row for that ISBN, in this call or an earlier one,
        /// adds scoreAdded to that entry's score.
        /// </summary>
        private void BuildUpRecommendations(List<RecommendedForMe> recommendedForMes, IEnumerable<TransView> recommendations, long personId, int scoreAdded, string reasonWhySuggested)
        {
            foreach (var recommendedForMe1 in recommendations)
            {
                //if it's already there, update it, otherwise add a new one.
                if (recommendedForMes.Any(x => x.Isbn == recommendedForMe1.Isbn))
                {
                    var item = recommendedForMes.First(x => x.Isbn == recommendedForMe1.Isbn);
                    item.Score += scoreAdded;
                    // A reason that is already present is not repeated, so one search hitting the
                    // same book many times lists its reason only once.
                    if(!item.ReasonWhySuggested.Contains(reasonWhySuggested))
                        item.ReasonWhySuggested += ", " + reasonWhySuggested;
                    // Skipping the add keeps each ISBN in the list at most once.
                    continue;
                }

                // A new suggestion starts with its reason and the score of this first match.
                var newRecommendation = new RecommendedForMe()
                    {
                        PersonId = personId,
                        Isbn = recommendedForMe1.Isbn,
                        Title = recommendedForMe1.Title,
                        Author = recommendedForMe1.Author,
                        SubjectDescription = recommendedForMe1.SubjectDescription,
                        ClassCode = recommendedForMe1.ClassCode,
                        ReasonWhySuggested = reasonWhySuggested,
                        Score = scoreAdded
                    };

                recommendedForMes.Add(newRecommendation);

            }
        }
    }
}
