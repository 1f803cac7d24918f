using FenroRix.BrideTro.EntityFramework.Core;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace FenroRix.BrideTro.Database.Migrations.Migrations
{
    /// <summary>
    /// 初始表结构：AppSetting、StoreOrder、WriteFailOrder
    /// </summary>
    [DbContext(typeof(DeskDbContext))]
    [Migration("20261213000000_Init")]
    public class Init : Migration
    {
        /// <summary>
        /// Guids and DateTimeOffsets are stored as TEXT, and bools, ints and longs as INTEGER. Time
        /// stamp columns are longs so they can be compared numerically.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // There is no unique index on Type. Keeping one row per type relies on
            // SaveSettingAsync.
            migrationBuilder.CreateTable(
                name: "AppSetting",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Type = table.Column<int>(type: "INTEGER", nullable: false),
                    Data = table.Column<string>(type: "TEXT", nullable: true),
                    CreatedTime = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    UpdatedTime = table.Column<DateTimeOffset>(type: "TEXT", nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_AppSetting", x => x.Id));

            // Data holds the order as JSON. CreatedTimeStamp, OrderStatus and Uploaded are kept as
            // separate columns so that the cleanup query can filter on them.
            migrationBuilder.CreateTable(
                name: "StoreOrder",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    Data = table.Column<string>(type: "TEXT", nullable: true),
                    Uploaded = table.Column<bool>(type: "INTEGER", nullable: false),
                    CreatedTimeStamp = table.Column<long>(type: "INTEGER", nullable: false),
                    OrderStatus = table.Column<int>(type: "INTEGER", nullable: false),
                    StaffId = table.Column<Guid>(type: "TEXT", nullable: true),
                    AccountStaffId = table.Column<Guid>(type: "TEXT", nullable: true),
                    PayTimeStamp = table.Column<long>(type: "INTEGER", nullable: false),
                    CreatedTime = table.Column<DateTimeOffset>(type: "TEXT", nullable: false),
                    UpdatedTime = table.Column<DateTimeOffset>(type: "TEXT", nullable: true)
                },
                constraints: table => table.PrimaryKey("PK_StoreOrder", x => x.Id));

            // There is no foreign key to StoreOrder, so a record can outlive its order. The upload
            // task then deletes such a record.
            migrationBuilder.CreateTable(
                name: "WriteFailOrder",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "TEXT", nullable: false),
                    OrderId = table.Column<Guid>(type: "TEXT", nullable: false),
                    CreatedTimeStamp = table.Column<long>(type: "INTEGER", nullable: false)
                },
                constraints: table => table.PrimaryKey("PK_WriteFailOrder", x => x.Id));

            // Serves the seven-day cutoff filter in OrderClearTask.
            migrationBuilder.CreateIndex(name: "IX_StoreOrder_CreatedTimeStamp", table: "StoreOrder", column: "CreatedTimeStamp");
            // Serves the oldest-first ordering used by the upload retry.
            migrationBuilder.CreateIndex(name: "IX_WriteFailOrder_CreatedTimeStamp", table: "WriteFailOrder", column: "CreatedTimeStamp");
            // Serves lookups of failure records by order.
            migrationBuilder.CreateIndex(name: "IX_WriteFailOrder_OrderId", table: "WriteFailOrder", column: "OrderId");
        }

        /// <summary>
        /// With no foreign keys between the tables, the drop order does not matter.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(name: "AppSetting");
            migrationBuilder.DropTable(name: "StoreOrder");
            migrationBuilder.DropTable(name: "WriteFailOrder");
        }
    }
}
