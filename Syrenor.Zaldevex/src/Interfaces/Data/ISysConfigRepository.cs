/*
 * Manages configuration entries keyed by a config code. They can be inserted and updated, but this
 * interface has no delete.
 */
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ISysConfigRepository : IRepository
	{
		SysConfig Get(string configCode);
		void Insert(SysConfig sysconfig);
		void Update(SysConfig sysconfig);
		IEnumerable<SysConfig> GetAll();
	}
}
