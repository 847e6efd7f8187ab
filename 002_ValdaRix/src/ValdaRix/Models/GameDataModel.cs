/*
 * Pairs a logged-in user, typed by the ObvadorUser constraints, with cross-promotion game entries
 * keyed by string.
 */
using System.Collections.Generic;

namespace ValdaRix.Models
{
    using System.Collections.Generic;

    public class GameDataModel<Pu, Pud>
    where Pu: ObvadorUser<Pud>
    where Pud: ObvadorUserData
    {
        public Pu LoggedInUser;

        public Dictionary<string, CrossPromotionGameModel> CrossPromotion;
    }
}
