CREATE PROCEDURE dbo.GalritecInventoryUpdate
    @StoreCode varchar(6),
    @Baseline datetime
AS
BEGIN
    SET NOCOUNT ON

    -- The store's stock of each barcode. The program names only PRODUTOS_BARRA; the stock tables are assumed: ESTOQUE_PRODUTOS
    -- per product and colour with one column ES1..ES48 per size (PRODUTOS_BARRA.TAMANHO says which), LOJAS_VAREJO for the
    -- store (FILIAL) of the store code.
    SELECT @StoreCode AS StoreCode, B.CODIGO_BARRA AS ProductBarcode,
           ISNULL(CONVERT(int, CHOOSE(B.TAMANHO, E.ES1, E.ES2, E.ES3, E.ES4, E.ES5, E.ES6, E.ES7, E.ES8, E.ES9, E.ES10, E.ES11, E.ES12, E.ES13, E.ES14, E.ES15, E.ES16, E.ES17, E.ES18, E.ES19, E.ES20, E.ES21, E.ES22, E.ES23, E.ES24, E.ES25, E.ES26, E.ES27, E.ES28, E.ES29, E.ES30, E.ES31, E.ES32, E.ES33, E.ES34, E.ES35, E.ES36, E.ES37, E.ES38, E.ES39, E.ES40, E.ES41, E.ES42, E.ES43, E.ES44, E.ES45, E.ES46, E.ES47, E.ES48)), 0) AS Inventory
    INTO #Current
    FROM PRODUTOS_BARRA B
    INNER JOIN ESTOQUE_PRODUTOS E ON E.PRODUTO = B.PRODUTO AND E.COR_PRODUTO = B.COR_PRODUTO
    INNER JOIN LOJAS_VAREJO L ON L.FILIAL = E.FILIAL
    WHERE L.CODIGO_FILIAL = @StoreCode

    -- Changed stock and new barcodes get ChangedDate = @Baseline: the client sends the rows changed since its last upload.
    UPDATE A SET A.Inventory = C.Inventory, A.ChangedDate = @Baseline
    FROM dbo.GalritecInventoryControl A
    INNER JOIN #Current C ON C.StoreCode = A.StoreCode AND C.ProductBarcode = A.ProductBarcode
    WHERE A.Inventory <> C.Inventory

    INSERT INTO dbo.GalritecInventoryControl (StoreCode, ProductBarcode, Inventory, ChangedDate)
    SELECT C.StoreCode, C.ProductBarcode, C.Inventory, @Baseline
    FROM #Current C
    WHERE NOT EXISTS (SELECT 1 FROM dbo.GalritecInventoryControl A WHERE A.StoreCode = C.StoreCode AND A.ProductBarcode = C.ProductBarcode)

    DROP TABLE #Current
END
