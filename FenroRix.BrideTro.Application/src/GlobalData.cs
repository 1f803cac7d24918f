/*
 * Holds process-wide static state for this store: its id, a client id generated once per process,
 * the loaded context data (store, goods, desks, staff, printers, dictionaries, stock) and the
 * voice notification setting. Each value is replaced whole through its Set method, and readers
 * such as PrinterBus see whichever instance is current.
 */
using FenroRix.Altetro.Common;

using Microsoft.Extensions.Hosting;

using System;
using System.Text.Json;
using FenroRix.BrideTro.Application.Dtos;

namespace FenroRix.BrideTro.Application;
internal class GlobalData
{
    /// <summary>
    /// Stays the empty Guid until SetStoreId is called.
    /// </summary>
    private static Guid _storeId = default;
    public static Guid StoreId { get => _storeId;
        private set => _storeId = value;
    }

    public static Guid ClientId { get; private set; } = Guid.NewGuid();

    /// <summary>
    /// Starts with empty collections so printer and dictionary lookups can enumerate before
    /// SetContext runs.
    /// </summary>
    public static ContextDataDto Context { get; private set; } = new ContextDataDto
    {
        Store = new StoreDto(),
        Goods = [],
        Desks = [],
        Staffs = [],
        Printers = [],
        Dictionaries = [],
        Stock = new GoodStockDto()
    };

    /// <summary>
    /// Null until SetVoiceSetting is called.
    /// </summary>
    public static VoiceNotificationSetting VoiceSetting { get; private set; }

    public static void SetStoreId(Guid id)
    {
        StoreId = id;
    }

    public static void SetContext(ContextDataDto dto)
    {
        Context = dto;
    }

    public static void SetVoiceSetting(VoiceNotificationSetting dto)
    {
        VoiceSetting = dto;
    }
}
