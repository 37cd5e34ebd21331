/*
 * Manages series keyed by description. AddSeries takes only the description, Insert takes a full
 * RefSeries, and there is no single-record Get.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRefSeriesRepository : IRepository
	{
		IEnumerable<RefSeries> GetAll();
		void Insert(RefSeries series);
		bool Exists(string seriesDescription);
		void AddSeries(string seriesDescription);
		void Update(RefSeries refSeries);
		void Delete(string description);
	}
}
