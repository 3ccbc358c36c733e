/*
 * Maps account DTOs to Account value objects. The two hex color strings become colors through
 * Xamarin.Essentials ColorConverters, and every other field is copied unchanged. The list overload
 * applies the single-item mapping to each element.
 */
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using Xamarin.Essentials;

namespace PrivoDex.Core.Models.Translators
{
    public static class AccountTranslator
    {
        public static Account Translate(AccountDTO dto)
        {
            return new Account(dto.Id)
            {
                Name = dto.Name,
                Description = dto.Description,
                IconUrl = dto.IconUrl,
                PrimaryColor = ColorConverters.FromHex(dto.PrimaryColorHex),
                PrimaryContrastColor = ColorConverters.FromHex(dto.PrimaryContrastColorHex),
                IsHomeAccount = dto.IsHomeAccount,
                SubDomain = dto.SubDomain
            };
        }

        public static IEnumerable<Account> Translate(IEnumerable<AccountDTO> dtos)
        {
            // ToList runs every mapping now, so enumerating the returned sequence later does not
            // repeat the translation.
            return dtos.Select(Translate).ToList();
        }
    }
}
