/*
 * Lists overdue loans from the overdue books view for a day threshold, narrowed by borrower name,
 * class code and year code. GetOverdueBooks applies those filters after fetching. The email
 * variants pass all filters to the repository, then split the rows by whether the borrower's
 * UserId appears in the user extra rows loaded through the "Userextra_UserId_In_Email" query. Each
 * of the three query methods logs its four arguments first.
 */
namespace Syrenor.Zaldevex.Facade
{
    using System.Collections.Generic;
    using System.Linq;
    using Interfaces.Data;
    using Interfaces.Facade;
    using Model;

    public class OverdueBooksManager : BaseManager, IOverdueBooksManager
    {
        private readonly IOverdueBooksViewRepository _overdueBooksViewRepository;
        private readonly IUserExtraRepository _userExtraRepository;

        public OverdueBooksManager(IOverdueBooksViewRepository overdueBooksViewRepository,
            IUserExtraRepository userExtraRepository)
        {
            _overdueBooksViewRepository = overdueBooksViewRepository;
            _userExtraRepository = userExtraRepository;
        }

        public IEnumerable<OverdueBooksView> GetOverdueBooks(int daysOverdue, string name, string clsCode, string yearCode)
        {
            CreateLoggingContext(
                new Dictionary<string, object>
                {
                    {nameof(daysOverdue), daysOverdue},
                    {nameof(name), name},
                    {nameof(clsCode), clsCode},
                    {nameof(yearCode), yearCode}
                });
            
            var query = _overdueBooksViewRepository.GetOverdueBooks(daysOverdue);
            
            // Null or empty filters are skipped. A name matches when it appears anywhere in Name,
            // while the class and year codes must match exactly.
            if (!string.IsNullOrEmpty(name))
                query = query.Where(x => x.Name.Contains(name));

            if (!string.IsNullOrEmpty(clsCode))
                query = query.Where(x => x.ClsCode == clsCode);
            
            if (!string.IsNullOrEmpty(yearCode))
                query = query.Where(x => x.YearCode == yearCode);
            
            // The result is returned lazily, so the filters run when the caller enumerates it.
            return query;
        }
        
        public IEnumerable<OverdueBooksView> GetOverdueBooksForEmail(int daysOverdue, string name, string clsCode, string yearCode)
        {
            CreateLoggingContext(
                new Dictionary<string, object>
                {
                    {nameof(daysOverdue), daysOverdue},
                    {nameof(name), name},
                    {nameof(clsCode), clsCode},
                    {nameof(yearCode), yearCode}
                });
            
            var query = _overdueBooksViewRepository.GetOverdueBooks(daysOverdue, name, clsCode, yearCode);

            var userExtras = _userExtraRepository.GetAll("Userextra_UserId_In_Email");
            
            // userExtras is fetched once here, but the Any check runs for each overdue row on
            // every enumeration. An empty userExtras list yields no rows.
            var result = query.Where(x => userExtras.Any(y => y.UserId == x.UserId));
            return result;
        }
        
        public IEnumerable<OverdueBooksView> GetOverdueBooksWithoutEmail(int daysOverdue, string name, string clsCode, string yearCode)
        {
            CreateLoggingContext(
                new Dictionary<string, object>
                {
                    {nameof(daysOverdue), daysOverdue},
                    {nameof(name), name},
                    {nameof(clsCode), clsCode},
                    {nameof(yearCode), yearCode}
                });
            
            var query = _overdueBooksViewRepository.GetOverdueBooks(daysOverdue, name, clsCode, yearCode);

            var userExtras = _userExtraRepository.GetAll("Userextra_UserId_In_Email");

            // This keeps exactly the rows the email variant drops. With an empty userExtras list,
            // All is true for every row, so all overdue rows come back.
            var result = query.Where(x => userExtras.All(y => y.UserId != x.UserId));
            return result;
        }

        public IEnumerable<UserExtra> GetExtraDetailsForClass(string clsCode)
        {
            // The class code is bound to the "classcode" parameter of the named query.
            return _userExtraRepository.GetAll("UserExtra_For_Classcode",
                new DbParameter("classcode", clsCode));
        }
        
    }
}
