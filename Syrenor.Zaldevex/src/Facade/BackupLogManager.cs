/*
 * Reads backup logs by type and the backup histories of one log, and inserts a backup log inside a
 * unit-of-work transaction, returning its new id. Each call first replaces the shared logging
 * context with its single argument.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Common;
using Syrenor.Zaldevex.Common.Extensions;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Interfaces.Logic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Facade
{
    public class BackupLogManager : BaseManager, IBackupLogManager
    {
        private readonly IBackupLogRepository _backupLogRepository;
        private readonly IBackupHistoryRepository _backupHistoryRepository;
        private readonly IActivityHistoryLogic _activityHistoryLogic;
        private readonly IUnitOfWork _unitOfWork;

        public BackupLogManager(IBackupLogRepository backupLogRepository,
            IBackupHistoryRepository backupHistoryRepository, IActivityHistoryLogic activityHistoryLogic,
            IUnitOfWork unitOfWork)
        {
            _backupLogRepository = backupLogRepository;
            _backupHistoryRepository = backupHistoryRepository;
            _activityHistoryLogic = activityHistoryLogic;
            _unitOfWork = unitOfWork;
        }

        public IEnumerable<BackupLog> GetAllForType(string type)
        {
            // Clears whatever the shared logging context held and puts only the type there.
            CreateLoggingContext(nameof(type), type);

            return _backupLogRepository.GetAllForType(type);
        }

        public long Insert(BackupLog backupLog)
        {
            // Holds the id the repository returns within the transaction; it stays 0 unless the
            // lambda assigns it.
            var baId = 0L;

            CreateLoggingContext(nameof(backupLog), backupLog);

            _unitOfWork.DoTransaction(
                () => baId = _backupLogRepository.Insert(backupLog));

            return baId;
        }

        public IEnumerable<BackupHistory> GetBackupHistoriesForId(long baId)
        {
            // The id names a backup log, so histories are fetched by that log, not by a history
            // id.
            CreateLoggingContext(nameof(baId), baId);

            return _backupHistoryRepository.GetAllForLog(baId);
        }
    }
}
