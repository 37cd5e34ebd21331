/*
 * Declares the data contract for getting, updating and change-checking the application
 * configuration, with a separate credential update that records when and by whom.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrenor.Zaldevex.Model;
namespace Syrenor.Zaldevex.Interfaces.Data
{
    public interface IAppConfigRepository : IRepository
    {
        AppConfig Get();
        void UpdateAbOnlineCredentials(string libraryCode, string abOnlineUsername, string abOnlinePassword, DateTime lastUpdated,
            string updatedBy);
        void Update(AppConfig appConfig);
        bool HasChanges(AppConfig appConfig);
    }
}
