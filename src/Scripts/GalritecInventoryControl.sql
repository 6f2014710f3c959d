CREATE TABLE dbo.GalritecInventoryControl (
    StoreCode varchar(6) NOT NULL,
    ProductBarcode varchar(25) NOT NULL,
    Inventory int NOT NULL,
    ChangedDate datetime NOT NULL,
    CONSTRAINT PK_GalritecInventoryControl PRIMARY KEY (StoreCode, ProductBarcode)
)

CREATE INDEX IX_GalritecInventoryControl_ChangedDate ON dbo.GalritecInventoryControl (ChangedDate)
