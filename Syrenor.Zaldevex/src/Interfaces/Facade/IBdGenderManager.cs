/*
 * Declares a single read that lists every BdGender record.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IBdGenderManager
    {
        IEnumerable<BdGender> GetAll();
    }
}
