/*
 * Reads tags and their title and copy links, and writes new ones, through the tag repositories.
 * Each query logs its arguments with CreateLoggingContext and returns the repository result
 * unchanged. Each write is wrapped in its own DoTransaction call and paired with an activity
 * history entry. Callers can use the Exists methods to check for a link before calling an Add
 * method, and AddTag runs that check itself through TagExists.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;


namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// Manages tags and links them to titles by ISBN and to copies by barcode. Each insert writes
    /// an activity history entry in the same transaction.
    /// </summary>
    public class TagManager : BaseManager, ITagManager
    {
        private readonly ICatalogueTagViewRepository _catalogueTagViewRepository;
        private readonly ITagRepository _tagRepository;
        private readonly IRefBookTagRepository _refBookTagRepository;
        private readonly ICatalogueTagRepository _catalogueTagRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        /// <summary>
        /// Each Add method makes its own DoTransaction call on this shared unit of work, so
        /// separate Add calls are not grouped into one transaction here.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;

        public TagManager(ICatalogueTagViewRepository catalogueTagViewRepository, ITagRepository tagRepository, IRefBookTagRepository refBookTagRepository, ICatalogueTagRepository catalogueTagRepository, IActivityHistoryLogic activityHistoryLogic, IUnitOfWork unitOfWork)
        {
            _catalogueTagViewRepository = catalogueTagViewRepository;
            _tagRepository = tagRepository;
            _refBookTagRepository = refBookTagRepository;
            _catalogueTagRepository = catalogueTagRepository;
            _activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;
        }

        public IEnumerable<CatalogueTagView> GetAllTagsForIsbn(string isbn)
        {
            CreateLoggingContext("isbn", isbn);
            var catalogueTags =  _catalogueTagViewRepository.GetAllTagsForIsbn(isbn);

            return catalogueTags;
        }

        public IEnumerable<Tag> GetAllTags()
        {
            var tags = _tagRepository.GetAll();

            return tags;
        }

        /// <summary>
        /// Inserts without checking for an existing link; callers use RefBookTagExists first to
        /// avoid duplicates. The history entry uses the tag's DateCreated rather than the current
        /// time.
        /// </summary>
        public void AddRefBookTag(RefBookTag refBookTag)
        {
            CreateLoggingContext("refBookTag", refBookTag);
            _unitOfWork.DoTransaction(() =>
            {
                _refBookTagRepository.Add(refBookTag);

                // The history detail is the ISBN and tag joined by spaces and ending in "at 0", so
                // ISBN 123 and tag X give "123 X at 0". The user name comes from UserHelper when
                // the entry is written, not from the link object.
                _activityHistoryLogic.AddActivityHistory(refBookTag.DateCreated, TransactionTypes.CreateRefBookTag, "Tags", TransactionTypes.TransactionTypeCreate, refBookTag.Isbn + " " + refBookTag.Tag + " " + "at 0", false, UserHelper.GetUserName());
            });
        }

        public bool RefBookTagExists(string isbn, string tag)
        {
            CreateLoggingContext(new Dictionary<string, object>
            {
                { "isbn", isbn }, {"tag", tag }
            });
            var result = _refBookTagRepository.Exists(isbn, tag);

            return result;
        }

        /// <summary>
        /// Same as AddRefBookTag but for a copy by barcode. No duplicate check is done here.
        /// </summary>
        public void AddCatalogueTag(CatalogueTag catalogueTag)
        {
            CreateLoggingContext("catalogueTag", catalogueTag);
            _unitOfWork.DoTransaction(() =>
            {
                _catalogueTagRepository.Add(catalogueTag);

                // Same detail format as the title link, with the barcode in place of the ISBN.
                _activityHistoryLogic.AddActivityHistory(catalogueTag.DateCreated, TransactionTypes.CreateCatTag, "Tags", TransactionTypes.TransactionTypeCreate, catalogueTag.Barcode + " " + catalogueTag.Tag + " " + "at 0", false, UserHelper.GetUserName());
            });
        }

        public bool CatalogueTagExists(string barcode, string tag)
        {
            // The barcode is logged under "@Barcode", the same key StockTakeManager uses, while
            // the other arguments use plain names.
            CreateLoggingContext(new Dictionary<string, object>
            {
                { "@Barcode", barcode }, { "tag", tag }
            });
            var result = _catalogueTagRepository.Exists(barcode, tag);

            return result;
        }

        /// <summary>
        /// Duplicate tag names are skipped silently, and then no history entry is written. The
        /// existence check runs inside the transaction, together with the insert.
        /// </summary>
        public void AddTag(Tag tag)
        {
            CreateLoggingContext("tag", tag);
            _unitOfWork.DoTransaction(() =>
            {
                // Duplicates are detected by TagCode alone, so a tag whose code already exists is
                // dropped with no error even if its other fields differ.
                if (!TagExists(tag.TagCode))
                {
                    _tagRepository.Add(tag);

                    _activityHistoryLogic.AddActivityHistory(tag.DateCreated, TransactionTypes.CreateTag, "Tags", TransactionTypes.TransactionTypeCreate, tag.TagCode + " at 0", false, UserHelper.GetUserName());
                }
            });
        }

        public bool TagExists(string tag)
        {
            CreateLoggingContext("tag", tag);
            var result = _tagRepository.Exists(tag);

            return result;
        }

        public bool AnyCatalogueTagExists(string isbn, string tag)
        {
            CreateLoggingContext(new Dictionary<string, object>
            {
                { "isbn", isbn }, { "tag", tag }
            });
            // An ISBN is checked against the copy-tag repository, unlike CatalogueTagExists, which
            // takes a barcode; which copies count for the ISBN is decided by AnyTagExists.
            var result = _catalogueTagRepository.AnyTagExists(isbn, tag);

            return result;
        }

        public bool RefBookTagExistsForBarcode(string barcode, string tag)
        {
            CreateLoggingContext(new Dictionary<string, object>
            {
                { "@Barcode", barcode }, { "tag", tag }
            });
            // The opposite pairing to AnyCatalogueTagExists: a copy's barcode is checked against
            // the title-level links in the ref-book tag repository.
            var result = _refBookTagRepository.ExistsForBarcode(barcode, tag);

            return result;
        }
    }
}
