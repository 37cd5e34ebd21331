/*
 * Moves a catalogue item in and out of quarantine, keeping a quarantine record and the item's
 * location in step. PutIntoQuarantine inserts a record whose end time comes from the configured
 * hours, saves the item's old location on that record, and moves the item to location "QRN".
 * RemoveFromQuarantine finds the open record by barcode and refuses to close it before its end
 * time. It then stamps the record closed and puts the item back at the saved location. Both
 * methods write through the quarantine and catalogue repositories, which
 * AddRepositoriesToUnitOfWork registers with a caller's unit of work.
 */
using System;
using System.Linq;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Logic
{
    public class QuarantineLogic : IQuarantineLogic
    {
        private readonly IBookQuarantineRepository _bookQuarantineRepository;

        private readonly ICatalogueRepository _catalogueRepository;
        private readonly IConfigManager _configManager;
        private readonly IBookQuarantineViewModelRepository _bookQuarantineViewModelRepository;

        public QuarantineLogic(IBookQuarantineRepository bookQuarantineRepository, ICatalogueRepository catalogueRepository, IConfigManager configManager, IBookQuarantineViewModelRepository bookQuarantineViewModelRepository) 
        {
            _bookQuarantineRepository = bookQuarantineRepository;
            _catalogueRepository = catalogueRepository;
            _configManager = configManager;
            _bookQuarantineViewModelRepository = bookQuarantineViewModelRepository;
        }

        /// <summary>
        /// Only the two repositories that PutIntoQuarantine and RemoveFromQuarantine write to are
        /// registered; the view-model repository, used here only for reading, is left out.
        /// </summary>
        public void AddRepositoriesToUnitOfWork(IUnitOfWork unitOfWork)
        {
            unitOfWork.AddRepository(_bookQuarantineRepository);
            unitOfWork.AddRepository(_catalogueRepository);
        }

        public BookQuarantineViewModel GetCurrentQuarantineForBarcode(string barcode)
        {
            // An open quarantine is one whose DateRemovedFromQuarantine is still null, so a
            // barcode that was quarantined and released before matches only its current record.
            var returnVal =
                _bookQuarantineViewModelRepository.Get(
                    "Barcode = @Barcode and DateRemovedFromQuarantine is null", new DbParameter("Barcode", barcode));

            return returnVal;
        }

        public long PutIntoQuarantine(string barcode, DateTime dateRecorded, string recordedBy, string notes = "")
        {
            var catalogueItem = _catalogueRepository.Get("a.barcode = @Barcode",
                new DbParameter("Barcode", barcode));

            var quarantineHours = _configManager.GetQuarantineHours();

            // For example, with 72 configured hours, an item recorded at 10:00 on one day stays
            // quarantined until 10:00 three days later.
            var quarantineUntil = dateRecorded.AddHours(quarantineHours);

            // OriginalLocnCode is read from the catalogue item here, before its LocnCode is
            // overwritten below; swapping these steps would store "QRN" as the original and lose
            // the location to restore.
            var returnVal = _bookQuarantineRepository.Insert(new BookQuarantine()
            {
                Barcode = barcode,
                DateQuarantined = dateRecorded,
                QuarantinedBy = recordedBy,
                QuarantineUntilDate = quarantineUntil,
                LibraryCode = catalogueItem.LibraryCode,
                LocnCode = "QRN",
                OriginalLocnCode = catalogueItem.LocnCode,
                Notes = notes
            });

            //Also move the catalogue item to the quaranting.  When it is returned to the library it will be moved back based off the OriginalLocnCode.

            catalogueItem.LocnCode = "QRN";
            catalogueItem.LastUpdated = dateRecorded;
            catalogueItem.UpdatedBy = recordedBy;


            _catalogueRepository.Update(catalogueItem);



            return returnVal;

        }

        public void RemoveFromQuarantine(string barcode, DateTime dateRecorded, string recordedBy)
        {
            var quarantineItem = this.GetCurrentQuarantineForBarcode(barcode);


            if (quarantineItem == null)
                return; // not quarantined, so no point in doing anything.

            // The end time is checked against the current clock, not against dateRecorded, so a
            // back-dated removal still fails while the quarantine period is running.
            if (quarantineItem.QuarantineUntilDate > DateTime.Now)
            {
                throw new Exception("Unable to remove book with barcode " + barcode + " from quarantine, as item has not been at least quarantined until the date recommended for safety purposes. To proceed, update that field manually.");
            }

            quarantineItem.DateRemovedFromQuarantine = dateRecorded;
            quarantineItem.RemovedFromQuarantineBy = recordedBy;

            _bookQuarantineRepository.Update(quarantineItem);

            var catalogueItem = _catalogueRepository.Get("a.barcode = @Barcode",
                new DbParameter("Barcode", barcode));

            // The saved location is copied back, reversing the move that PutIntoQuarantine made.
            catalogueItem.LocnCode = quarantineItem.OriginalLocnCode;
            catalogueItem.LastUpdated = dateRecorded;
            catalogueItem.UpdatedBy = recordedBy;


            _catalogueRepository.Update(catalogueItem);
        }

    }
}
