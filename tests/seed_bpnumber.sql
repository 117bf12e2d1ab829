-- BPNUMBER test seed (loaded after tests/seed.sql). BP-number detail rows are numbered from
-- 1001, apart from the request masters they belong to, so the BP grid's request id (ExpReqId)
-- and BP row id (ExPId) can never coincide and a test can tell them apart.
ALTER TABLE BPNumberReq AUTO_INCREMENT = 1001;
