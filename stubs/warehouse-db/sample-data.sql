-- A small sample for the stand-in's database (see schema.sql). Good, partner and object 1 are the ones the
-- drivers fall back to.

INSERT INTO VATGroups (ID, Code, Name, VATValue) VALUES
  (1, 'A', 'Standard rate', 20), (2, 'B', 'Reduced rate', 9), (3, 'C', 'Zero rate', 0);

INSERT INTO GoodsGroups (ID, Code, Name) VALUES
  (1, '001', 'Food'), (2, '001001', 'Drinks'), (3, '001002', 'Bakery'), (4, '002', 'Household');

INSERT INTO Goods (ID, Code, Name, BarCode1, Catalog1, Catalog2, Description, Measure1, PriceIn, PriceOut1, PriceOut2, TaxGroup, GroupID) VALUES
  (1, '1', 'Sundry goods', ' ', ' ', ' ', '', 'pcs', 0, 1.00, 1.00, 1, 1),
  (2, '2', 'Mineral water 0.5 l', '3800001000028', 'Springwell', 'Water', 'Still mineral water', 'pcs', 0.40, 0.90, 1.00, 1, 2),
  (3, '3', 'Orange juice 1 l', '3800001000035', 'Sunfield', 'Juice', '100% orange juice', 'pcs', 1.50, 2.60, 2.80, 1, 2),
  (4, '4', 'White bread 500 g', '3800001000042', 'Golden Mill', 'Bread', 'Sliced white bread', 'pcs', 0.80, 1.10, 1.20, 2, 3),
  (5, '5', 'Dish soap 750 ml', '3800001000059', 'Cleanex', 'Detergent', 'Lemon dish soap', 'pcs', 1.90, 3.20, 3.50, 1, 4);

INSERT INTO Store (GoodID, ObjectID, Qtty) VALUES
  (1, 1, 100), (2, 1, 48), (3, 1, 24), (4, 1, 30), (5, 1, 12), (2, 2, 240), (5, 2, 60);

INSERT INTO Partners (ID, Code, Company, Discount, PriceGroup) VALUES
  (1, '1', 'Retail customer', 0, 2), (2, '2', 'Sunrise Trading Ltd', 5, 1);

INSERT INTO Objects (ID, Code, Name, PriceGroup) VALUES
  (1, '1', 'Main shop', 2), (2, '2', 'Central warehouse', 1);

INSERT INTO Users (ID, Code, Name) VALUES (1, '1', 'Administrator');

INSERT INTO nextacct (NextAcct) VALUES ('SAL1001'), ('RFN201'), ('WOF11');
