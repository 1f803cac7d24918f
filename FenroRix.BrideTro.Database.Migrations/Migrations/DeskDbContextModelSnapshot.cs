using FenroRix.BrideTro.EntityFramework.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace FenroRix.BrideTro.Database.Migrations.Migrations
{
    /// <summary>
    /// Must match the model after the latest migration. EF Core compares it with the current model
    /// to generate the next migration, so change it through migration tooling rather than by hand.
    /// </summary>
    [DbContext(typeof(DeskDbContext))]
    public class DeskDbContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
            // Records the EF Core version that generated this snapshot.
            modelBuilder.HasAnnotation("ProductVersion", "10.0.15");

            modelBuilder.Entity("FenroRix.BrideTro.Core.AppSetting", b =>
            {
                // ValueGeneratedOnAdd lets EF create a key when none is set. The code shown
                // assigns Ids itself or copies them from mapped orders.
                b.Property<Guid>("Id").ValueGeneratedOnAdd().HasColumnType("TEXT");
                b.Property<DateTimeOffset>("CreatedTime").HasColumnType("TEXT");
                b.Property<string>("Data").HasColumnType("TEXT");
                b.Property<int>("Type").HasColumnType("INTEGER");
                b.Property<DateTimeOffset?>("UpdatedTime").HasColumnType("TEXT");
                b.HasKey("Id");
                b.ToTable("AppSetting");
            });

            modelBuilder.Entity("FenroRix.BrideTro.Core.StoreOrder", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd().HasColumnType("TEXT");
                b.Property<Guid?>("AccountStaffId").HasColumnType("TEXT");
                b.Property<DateTimeOffset>("CreatedTime").HasColumnType("TEXT");
                b.Property<long>("CreatedTimeStamp").HasColumnType("INTEGER");
                b.Property<string>("Data").HasColumnType("TEXT");
                b.Property<int>("OrderStatus").HasColumnType("INTEGER");
                b.Property<long>("PayTimeStamp").HasColumnType("INTEGER");
                b.Property<Guid?>("StaffId").HasColumnType("TEXT");
                b.Property<DateTimeOffset?>("UpdatedTime").HasColumnType("TEXT");
                b.Property<bool>("Uploaded").HasColumnType("INTEGER");
                b.HasKey("Id");
                // This must stay in step with IX_StoreOrder_CreatedTimeStamp in Init, or the next
                // migration will add or drop an index.
                b.HasIndex("CreatedTimeStamp");
                b.ToTable("StoreOrder");
            });

            modelBuilder.Entity("FenroRix.BrideTro.Core.WriteFailOrder", b =>
            {
                b.Property<Guid>("Id").ValueGeneratedOnAdd().HasColumnType("TEXT");
                b.Property<long>("CreatedTimeStamp").HasColumnType("INTEGER");
                b.Property<Guid>("OrderId").HasColumnType("TEXT");
                b.HasKey("Id");
                b.HasIndex("CreatedTimeStamp");
                b.HasIndex("OrderId");
                b.ToTable("WriteFailOrder");
            });
        }
    }
}
